/*
 * A label-filled control that works as one of a set of radio-style mode buttons. Label clicks,
 * mouse clicks and PerformClick all go through Press. Press releases the siblings that share the
 * Group, then presses this button and raises Click. The look is recomputed from the enabled and
 * pressed flags whenever either changes or the fore color changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A mode button of the top bar. Pressing it raises Click and, within its Group, releases the
	/// other buttons of the same parent. A disabled button neither presses nor clicks.
	/// </summary>
	public class MenuButton : UserControl
	{
		private readonly System.Windows.Forms.Label label = new System.Windows.Forms.Label();
		private bool isPressed;
		private bool isEnabled = true;

		public MenuButton()
		{
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			// The label fills the whole control and so receives most clicks; forwarding them keeps
			// them on the same path as OnMouseClick.
			label.Click += (sender, e) => Press();
			Controls.Add(label);
			Cursor = Cursors.Hand;
		}

		public string Label
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public string Group { get; set; }

		public bool IsEnabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				UpdateLook();
			}
		}

		public bool IsPressed
		{
			get { return isPressed; }
			set
			{
				isPressed = value;
				UpdateLook();
			}
		}

		public void Press()
		{
			if (!IsEnabled)
				return;
			if (Group != null && Parent != null)
			{
				foreach (Control c in Parent.Controls)
				{
					var other = c as MenuButton;
					// Only siblings under the same Parent are released; a button elsewhere with
					// the same Group keeps its pressed state.
					if (other != null && other != this && other.Group == Group)
						other.IsPressed = false;
				}
			}
			IsPressed = true;
			OnClick(EventArgs.Empty);
		}

		public void PerformClick()
		{
			Press();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			Press();
		}

		private void UpdateLook()
		{
			label.ForeColor = !isEnabled ? Color.DimGray : isPressed ? Color.White : ForeColor;
			label.BackColor = isPressed ? Color.FromArgb(50, 50, 50) : Color.Transparent;
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			UpdateLook();
		}
	}
}
