/*
 * Abstract ProfessionalColorTable base whose subclasses also supply the text colors for normal and
 * context-menu text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elrerio.UserInterface.CustomRenderers
{
    public abstract class Office2007ColorTableBase : ProfessionalColorTable
    {
        public abstract Color GetTextColor();

        public abstract Color GetContextMenuTextColor();
    }
}
