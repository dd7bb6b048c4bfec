using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms
{
  /// <summary>
  /// Keeps two forms tied together
  /// </summary>
  public class Siblings
  {
    private Form f1;
    private Form f2;
    /// <summary>
    /// The location of f2 is the location of f1 minus offset. With f1 at (100,50) and offset
    /// (20,10), f2 goes to (80,40).
    /// </summary>
    private Size offset;
    /// <summary>
    /// These flags stop a feedback loop. Moving one form raises its LocationChanged, and that
    /// handler must not move the other form back.
    /// </summary>
    private bool enablef1 = true;
    private bool enablef2 = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="Siblings"/> class.
    /// The two forms will be kept with a fixed offset.
    /// </summary>
    /// <param name="f1">The first form.</param>
    /// <param name="f2">The second form.</param>
    /// <param name="offset">The location of the second form is the location of the first - offset.</param>
    public Siblings(Form f1, Form f2, Size offset)
    {
      this.f1 = f1;
      this.f2 = f2;
      this.offset = offset;

      f1.LocationChanged += new System.EventHandler(this.f1_LocationChanged);
      f2.LocationChanged += new System.EventHandler(this.f2_LocationChanged);

      // f1 is the anchor at the start, so f2 is moved into place right away.
      OffsetF2();
    }

    private void f2_LocationChanged(object sender, System.EventArgs e)
    {
      OffsetF1();
    }

    private void f1_LocationChanged(object sender, System.EventArgs e)
    {
      OffsetF2();
    }

    private void OffsetF1()
    {
      if (enablef2)
      {
        // While f1 is being moved, f1_LocationChanged skips OffsetF2.
        enablef1 = false;
        f1.Location = GetLocation(f2.Location);
        enablef1 = true;
      }
    }

    private void OffsetF2()
    {
      if (enablef1)
      {
        // While f2 is being moved, f2_LocationChanged skips OffsetF1.
        enablef2 = false;
        f2.Location = GetLocation2(f1.Location);
        enablef2 = true;
      }
    }

    private Point GetLocation2(Point location)
    {
      return new Point(location.X - this.offset.Width, location.Y - this.offset.Height);
    }

    private Point GetLocation(Point location)
    {
      return new Point(location.X + this.offset.Width, location.Y + this.offset.Height);
    }
  }
}
