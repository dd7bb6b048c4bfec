using System.Drawing;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class CopyrightInfo : TextBase
    {
        public CopyrightInfo(string text, Font font)
            : base(text, font)
        {
            InflateBugFix = false;
        }
    }
}
