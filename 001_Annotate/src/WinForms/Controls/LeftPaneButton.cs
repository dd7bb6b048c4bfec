/*
 * Styles a standard Button as a flat, dark-gray button over a stretched gradient image, with a
 * fixed size and placeholder text.
 */
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Controls
{
    public class LeftPaneButton : Button
    {
        public LeftPaneButton()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            BackColor = Color.DarkGray;
            BackgroundImage = Resources.buttongradient;
            BackgroundImageLayout = ImageLayout.Stretch;
            FlatAppearance.BorderColor = Color.DimGray;
            FlatStyle = FlatStyle.Flat;
            ForeColor = Color.LightGray;
            Location = new Point(0, 3);
            Name = "";
            Size = new Size(102, 36);
            TabIndex = 5;
            Text = "[Open..]";
            UseVisualStyleBackColor = false;
        }
    }
}
