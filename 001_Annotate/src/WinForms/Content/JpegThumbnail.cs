/*
 * Wraps an already decoded in-memory image as a Picture tied to a file path, so a thumbnail can
 * stand in for the picture. The subclass below uses a built-in resource image as a placeholder.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;

namespace Annotate.WinForms.Content {
  public class JpegThumbnail : Picture {
    private readonly Image image;
    public override Image Contents {
      get { return image; }
    }
    public JpegThumbnail(Image image, string filePath): base(filePath) {
      this.image = image;
    }

    protected override MetadataAccessor MetadataAccessor {
      get {
        // Any base-class code that reaches metadata through this accessor fails with
        // NotSupportedException for thumbnails.
        throw new System.NotSupportedException();
      }
    }
  }

  public class PlaceholderThumbnail : JpegThumbnail {
    public PlaceholderThumbnail(string filePath)
      : base(global::Annotate.WinForms.Properties.Resources.Picture_256x256, filePath) {
    }
  }
}
