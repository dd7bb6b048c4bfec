/*
 * A text box that shows gray placeholder text while empty. The placeholder is cleared on focus and
 * restored on leave when nothing was typed. UserText and UserTextChanged report only real input.
 * Whenever Text equals DefaultText it counts as the placeholder, including when the user types
 * that exact string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
    public class TextBoxWithDefaultValue: TextBox
    {
        private string defaultText = "";
        private Color userTextColor = Color.Black;
        private Color defaultTextColor = Color.Gray;
        private Color focusedBackColor = Color.DarkGray;
        private Color nonFocusedBackColor = Color.DarkGray;
        private bool colorDependsOnFocus;

        public TextBoxWithDefaultValue()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Leave += new EventHandler(TemplatedTextBox_Leave);
            Enter += new EventHandler(TemplatedTextBox_Enter);
        }
        /// <summary>
        /// Every Text change runs through here, whether the user typed it or the class set it.
        /// UserTextChanged fires only when Text differs from DefaultText, so clearing the
        /// placeholder on Enter also raises it, with empty text.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if(Text == DefaultText)
            {
                ForeColor = DefaultTextColor;    
            } else
            {
                ForeColor = UserTextColor;
                OnUserTextChanged();
            }
        }

        /// <summary>
        /// Clearing the placeholder on Enter lets the user type into an empty box.
        /// </summary>
        void TemplatedTextBox_Enter(object sender, EventArgs e)
        {
            if(Text == DefaultText)
            {
                Text = "";
            }
            if(colorDependsOnFocus) BackColor = FocusedBackColor;
        }

        /// <summary>
        /// Empty text is swapped back to the placeholder. That change re-enters OnTextChanged and
        /// restores the default color.
        /// </summary>
        void TemplatedTextBox_Leave(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(base.Text))
            {
                Text = DefaultText;
            }
            if(colorDependsOnFocus) BackColor = NonFocusedBackColor;
        }

        public string DefaultText
        {
            get
            {
                return defaultText;
            }
            // The new default fills the box only when it is currently empty. Text that is already
            // shown is left as it is.
            set
            {    
                this.defaultText = value;
                if(string.IsNullOrEmpty(Text))
                {
                    Text = defaultText;
                }
            }
        }

        public Color UserTextColor
        {
            get
            {
                return userTextColor;
            }
            set
            {
                this.userTextColor = value;
            }
        }

        public Color DefaultTextColor
        {
            get
            {
                return defaultTextColor;
            }
            set
            {
                defaultTextColor = value;
            }
        }
        
        public string UserText
        {
            get
            {
                // Returns an empty string while the placeholder is showing. For example, with
                // DefaultText "Name" and Text "Name", this returns "".
                if(Text == defaultText) return "";
                return Text;
            }
            set
            {
                // Null or empty input shows the placeholder rather than a blank box.
                if(string.IsNullOrEmpty(value))
                {
                    Text = DefaultText;
                } else
                {
                    Text = value;
                }
            }
        }
        public bool ColorDependsOnFocus
        {
            get
            {
                return colorDependsOnFocus;
            }
            set
            {
                colorDependsOnFocus = value;
            }
        }

        public Color FocusedBackColor
        {
            get
            {
                return focusedBackColor;
            }
            set
            {
                focusedBackColor = value;
            }
        }

        public Color NonFocusedBackColor
        {
            get
            {
                return nonFocusedBackColor;
            }
            set
            {
                nonFocusedBackColor = value;
                // Unlike FocusedBackColor, this color is applied at once, so the control starts
                // with it before any focus change.
                BackColor = value;
            }
        }

        #region UserTextChanged event
        public event EventHandler UserTextChanged;
        private void OnUserTextChanged()
        {
            if(UserTextChanged != null)
            {
                UserTextChanged(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Puts the placeholder back regardless of what the user typed.
        /// </summary>
        public void ResetDefaultText()
        {
            Text = DefaultText;
        }

    }
}
