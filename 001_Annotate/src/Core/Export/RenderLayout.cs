/*
 * Positions annotation renders and metadata text for export. ArrangeAnnotations builds a render
 * per annotation through Create, drops the nulls and hands the rest to the subclass's
 * DoArrangeElements. Metadata blocks are placed from the margins and ExportSize in Options.
 * CameraModelPosition stores the camera model size that ExifPosition and CredentialsPosition read,
 * so it must run first.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
  public abstract class RenderLayout<TIRender> : IRenderLayout where TIRender : class, IRender
  {
    public RenderOptions Options { get; set; }
    private AnnotationTransform transform;

    public AnnotationTransform Transform
    {
      get { return transform; }
    }

    /// <summary>
    /// Stays zero until CameraModelPosition runs, so any exif or credentials position computed
    /// before that uses a height of zero.
    /// </summary>
    private Size cameraModelTextSize;

    protected int lineSpacing
    {
      get { return 3; }
    }

    protected int LineHeight
    {
      get
      {
        // -1 means not measured yet; the height of "M" is measured once on a throwaway 1x1 bitmap
        // and then cached.
        if (lineheight == -1)
        {
          using (var b = new Bitmap(1, 1))
          using (var graphics = Graphics.FromImage(b))
          {
            lineheight = DrawingUtil.MeasureRenderedString(graphics, "M").Height;
          }
        }
        return lineheight;
      }
    }

    private int lineheight = -1;


    protected RenderLayout(RenderOptions options)
    {
      Options = options;
      // The delegates read Options on every call, so a later assignment to Options still reaches
      // the transform.
      transform = new AnnotationTransform(delegate { return Options.ExportSize; }, 
        delegate { return new Point(Options.LeftMargin, Options.TopMargin); });
    }

    /// <summary>
    /// Arrange unrendered annotations.
    /// </summary>
    /// <param name="elements">The elements.</param>
    public List<IRender> ArrangeAnnotations(List<Annotation> elements)
    {
      var toRender = elements.ConvertAll<TIRender>(a => Create(a));

      // Create may return null; those entries are removed so DoArrangeElements receives only
      // renders.
      toRender.RemoveAll(i => i == null);
      var left = DoArrangeElements(toRender);
      return left.ConvertAll<IRender>(i => i);
    }

    protected abstract TIRender Create(Annotation a);

    public List<IRender> ArrangeElements(List<IRender> toRender)
    {
      // Every element must be a TIRender; any other IRender makes the cast throw
      // InvalidCastException.
      List<TIRender> renders = toRender.ConvertAll<TIRender>(i => (TIRender)i); 
      List<TIRender> left =  DoArrangeElements(renders);
      var toReturn = left.ConvertAll(render => (IRender) render);
      return toReturn;
    }

    public abstract List<TIRender> DoArrangeElements(List<TIRender> toRender);

    public abstract Point MetadataPosition(List<IRender> elements);

    public virtual Point CameraModelPosition(Size size)
    {
      cameraModelTextSize = size;
      // align with text above
      int y = Options.GetLowerLineCoordinate(0, size.Height, lineSpacing);
      var toReturn = ExifPosition(size);
      toReturn.Y = y;
      return toReturn;

    }
    public virtual Point ExifPosition(Size size)
    {
      // Right-aligns the text: with LeftMargin 20, width 800 and text width 150, x is 670, so the
      // right edge is at 820.
      int x = Options.LeftMargin + Options.ExportSize.Width - size.Width;
      int y = Options.GetLowerLineCoordinate(1, cameraModelTextSize.Height, lineSpacing);

      return new Point(x, y);
    }

    public virtual Point CredentialsPosition(Size size)
    {
      int x = Options.LeftMargin;
      int y = Options.GetLowerLineCoordinate(1, cameraModelTextSize.Height, lineSpacing);

      return new Point(x, y);
    }

    public virtual Point CopyrightTextPosition(Size size)
    {
      int x = Options.LeftMargin;
      int y = Options.GetLowerLineCoordinate(0, size.Height, lineSpacing);

      return new Point(x, y);
    }

    public virtual Rectangle GetCredentialsRectangle(Graphics graphics, string text)
    {
      Size s = DrawingUtil.MeasureRenderedString(graphics, text);
      Point p = CredentialsPosition(s);
      return new Rectangle(p, s);
    }

    public virtual Rectangle GetExifRectangle(Graphics graphics, string exifText)
    {
      var size = DrawingUtil.MeasureRenderedString(graphics, exifText);
      var p = ExifPosition(size);
      return new Rectangle(p, size);
    }

    public virtual Rectangle GetCameraModelRectangle(Graphics graphics, string cameraModel)
    {
      var size = DrawingUtil.MeasureRenderedString(graphics, cameraModel, FontType.Bigger);
      var p = CameraModelPosition(size);
      return new Rectangle(p, size);
    }

    public virtual Rectangle GetCopyrightTextRectangle(Graphics graphics, string text)
    {
      Size s = DrawingUtil.MeasureRenderedString(graphics, text);
      Point p = CopyrightTextPosition(s);
      return new Rectangle(p, s);
    }
  }
}
