using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A row or column of PictureItems, each shown as a picture with its caption; a click selects
	/// the item.
	/// </summary>
	public class IconList : FlowLayoutPanel
	{
		private List<PictureItem> items;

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
					             		Text = item.Text,
					             		Image = item.Image,
					             		TextImageRelation = TextImageRelation.ImageBeforeText,
					             		AutoSize = true,
					             		FlatStyle = FlatStyle.Flat,
					             		ForeColor = Color.White
					             	};
					button.Click += (sender, e) => current.Select();
					Controls.Add(button);
				}
			}
		}
	}
}
