/*
 * A TextBase that shows the AnnotatedByText resource formatted with the author's name, with
 * InflateBugFix turned off.
 */
using System.Drawing;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class UserCredentials : TextBase
    {
        public UserCredentials(string author, Font font)
            : base(string.Format(Properties.Resources.AnnotatedByText, author), font)
        {
            InflateBugFix = false;
        }
    }
}
