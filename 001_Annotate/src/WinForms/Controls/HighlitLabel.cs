/*
 * A Label whose text colour tracks the mouse: entering switches ForeColor to MouseOverColor and
 * leaving restores DefaultColor, but only while IsEnabled is true. Setting IsEnabled to false
 * paints DisabledColor instead.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls {
	public class HighlitLabel : Label {
		private Color mouseOverColor = Color.Gray;
		public Color DefaultColor {
			get { return this.defaultColor; }
			// Applying the value to ForeColor right away makes the new default visible before any
			// mouse movement.
			set
			{
				this.defaultColor = value;
				this.ForeColor = value;
			}
		}

		public Color MouseOverColor {
			get { return this.mouseOverColor; }
			set { this.mouseOverColor = value; }
		}

		private Color defaultColor = Color.White;

		private bool isEnabled = true;

		public HighlitLabel() {
			MouseEnter += HighlitLabel_MouseEnter;
			MouseLeave += HighlitLabel_MouseLeave;
		}

		private void HighlitLabel_MouseLeave(object sender, System.EventArgs e) {
			if (IsEnabled) {
				ForeColor = this.defaultColor;
			}
		}

		private void HighlitLabel_MouseEnter(object sender, System.EventArgs e) {
			if (IsEnabled) {
				ForeColor = this.mouseOverColor;
			}
		}

		public bool IsEnabled {
			get { return this.isEnabled; }
			set
			{
				this.isEnabled = value;
				// Only disabling repaints; setting true leaves ForeColor as it is until the next
				// mouse enter or leave.
				if (!value) {
					ForeColor = this.DisabledColor;
				}
			}
		}

		private Color disabledColor = Color.DimGray;

		public Color DisabledColor {
			get { return this.disabledColor; }
			set { this.disabledColor = value; }
		}
	}
}
