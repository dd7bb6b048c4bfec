using System.Collections.Generic;
using System.Drawing;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// Buttons drawn over a picture, in the order they were added. The buttons take their own
	/// clicks; the overlay only draws them.
	/// </summary>
	public class Overlay
	{
		private readonly List<ImageButtonBase> buttons = new List<ImageButtonBase>();

		public void Add(ImageButtonBase button)
		{
			buttons.Add(button);
		}

		public void Remove(ImageButtonBase button)
		{
			buttons.Remove(button);
		}

		public void Draw(Graphics g)
		{
			foreach (var button in buttons)
				button.DrawSelf(g, ViewState.Default, false);
		}
	}
}
