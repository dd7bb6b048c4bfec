using System;
using System.Drawing;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// One entry of an IconList: a picture with a caption. IconList raises Selected when the
	/// entry is clicked.
	/// </summary>
	public class PictureItem
	{
		public PictureItem(string text, Image image, object tag)
		{
			Text = text;
			Image = image;
			Tag = tag;
		}

		public string Text { get; private set; }
		public Image Image { get; private set; }
		public object Tag { get; private set; }

		public event EventHandler Selected;

		public void Select()
		{
			EventHandler handler = Selected;
			if (handler != null) handler(this, EventArgs.Empty);
		}
	}
}
