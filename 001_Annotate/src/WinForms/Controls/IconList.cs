using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A row or column of PictureItems, each shown as its picture scaled to 32 by 32 pixels so the
	/// row fits the tool bar, with its caption as the tooltip; a click selects the item.
	/// </summary>
	public class IconList : FlowLayoutPanel
	{
		private List<PictureItem> items;
		private readonly ToolTip toolTip = new ToolTip();

		public List<PictureItem> Items
		{
			get { return items; }
			set
			{
				items = value;
				Controls.Clear();
				if (items == null)
					return;
				foreach (var item in items)
				{
					var current = item;
					var button = new Button
					             	{
					             		Image = item.Image == null ? null : new Bitmap(item.Image, 32, 32),
					             		Size = new Size(40, 40),
					             		FlatStyle = FlatStyle.Flat,
					             		ForeColor = Color.White
					             	};
					button.Click += (sender, e) => current.Select();
					toolTip.SetToolTip(button, item.Text);
					Controls.Add(button);
				}
			}
		}
	}
}
