/*
 * A multiline text box with placeholder text that gets an AutoTextboxResizer bound to a parent
 * control once one is assigned.
 */
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
    public class AutoResizeTextBoxWithDefaultValue: TextBoxWithDefaultValue  
    {
        AutoTextboxResizer resizer;

        public AutoResizeTextBoxWithDefaultValue()
        {
            Multiline = true;
        }

        public Control ParentControl
        {
            set
            {
                // A null parent is ignored and any earlier resizer is kept. Each non-null
                // assignment replaces the resizer.
                if(value != null)
                {
                    resizer = new AutoTextboxResizer(value, this);
                }
            }
        }
    }   
}
