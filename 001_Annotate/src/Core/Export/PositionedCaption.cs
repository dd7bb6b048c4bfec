/*
 * Draws an annotation's text at a settable Location. When the parent's author has a name or login,
 * a bold "by …:" header goes first. The body wraps to the width of the parent's note rectangle.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
    public class PositionedCaption : IRenderPositionedCaption
    {
        private readonly string text;
        private readonly DirectRender parent;

        public PositionedCaption(string text, DirectRender parent)
        {
            this.text = text;
            this.parent = parent;
        }

        public Rectangle GetRectangle(RenderOptions options)
        {
            return new Rectangle();
        }

        public void Render(Graphics g, IRenderLayout layout)
        {
            bool showGarnolioLogin = false;
            // The wrap width comes from the parent's note box, so the caption body wraps to the
            // note's width.
            Rectangle noteRect = parent.Note.GetRectangle(layout.Options);
            int width = noteRect.Width;
            Point location = Location;
            Credentials author = parent.Author;
            // When an author is present, a bold header is drawn at Location and the body moves
            // down by the header's measured height plus 7. For example, a header 15 pixels high
            // puts the body 22 pixels lower.
            if (author != null)
            {
                if (author.RealName != null || author.GarnolioLogin != null )
                {
                    string loginText = "";
                    if (showGarnolioLogin)
                    {
                        if (author.GarnolioLogin != null)
                        {
                            loginText = string.Format(" ({0})", author.GarnolioLogin);
                        }
                    }

                    string nameText = string.Format("by {0}{1}:", author.RealName, loginText);
                    DrawingUtil.RenderText(g, nameText, Location, FontType.NormalBold, layout.Options.Padding);
                    int seperation = DrawingUtil.MeasureRenderedString(g, nameText, FontType.NormalBold).Height + 7;
                    // location is a copy of the Point struct, so this offset moves only where the
                    // body is drawn and leaves Location unchanged.
                    location.Offset(0, seperation);
                }
            }

            DrawingUtil.RenderMultiLineString(g, text, location, width, FontType.Normal, 2);
        }

        public int XLocation
        {
            get
            {
                return Location.X;
            }
            set
            {
                // Point is a value type, so Location is replaced with a new point instead of
                // having its X changed in place.
                Location = new Point(value, Location.Y);
            }
        }

        public Edge Edge
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public Point Location { get; set; }
    }
}
