/*
 * Binds one image preview to the thumbnail pipeline and locks on the preview object itself, so
 * loads and completion checks from several workers run one at a time. LoadImage checks completion
 * inside that lock, so a preview queued on two workers is loaded at most once.
 */
using Annotate.Core.Export.MetadataExport;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Content.Thumbnails.Async {
  public class WorkItem {
    private readonly IImagePreview imagePreview;

    public string FilePath {
      get { return imagePreview.LoadedImagePath; }
    }

    public bool IsComplete {
      get {
        bool complete;
        lock (imagePreview) {
          complete = imagePreview.IsLoaded;
        }
        return complete;
      }
      set {
        lock (imagePreview) {
          imagePreview.IsLoaded = value;
        }
      }
    }

    public WorkItem(IImagePreview imagePreview) {
      this.imagePreview = imagePreview;
    }

  
    public void LoadImage(JpegThumbnail thumbnail) {
      lock (imagePreview) {
        if (IsComplete)
          return;
        // The modified flag tells whether the file carries XMP metadata.
        bool isModified = ExifHelper.IsXmpPresent(thumbnail.Location);
        imagePreview.LoadImage(thumbnail, isModified);
        IsComplete = true;
      }
    }
  }
}
