/*
 * Keeps a RichTextBox as tall as its text. Text edits and parent resizes recompute the height from
 * the control's line count and the font's line spacing, and the height never goes below
 * MinimumHeight. A parent resize also sets the width to the parent's width minus 8. Once the text
 * box is disposed, the handlers are detached and a flag makes any late events do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Instrumentation;
using Annotate.WinForms.Controls.Util;

namespace Annotate.WinForms.Controls
{
	public class AutoRichTextBoxResizer
	{
		private const int EM_GETLINECOUNT = 0xba;

		private readonly RichTextBox textBox;
		private Control parent;

		private int minimumHeight;
		private bool disposed;

		public int MinimumHeight
		{
			get { return minimumHeight; }
			set
			{
				minimumHeight = value;
				ResizeTextBox();
			}
		}

		public Control ParentControl
		{
			get { return parent; }
			set
			{
				parent = value;
				if (parent != null)
				{
					parent.SizeChanged += parent_SizeChanged;
					textBox.Width = parent.Width;
				}
			}
		}

		/// <summary>
		/// The text box is stored before ParentControl is set because that setter writes its width.
		/// Setting MinimumHeight last performs the first resize.
		/// </summary>
		public AutoRichTextBoxResizer(Control parent, RichTextBox textBox)
		{
			this.textBox = textBox;
			ParentControl = parent;

			this.textBox.Disposed += textBox_Disposed;
			this.textBox.TextChanged += textBox_TextChanged;
			MinimumHeight = 40;
		}

		void textBox_Disposed(object sender, EventArgs e)
		{
			Dispose();
		}

		private void Dispose()
		{
			if (parent != null)
				parent.SizeChanged -= parent_SizeChanged;
			textBox.TextChanged -= textBox_TextChanged;
			disposed = true;
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			if (disposed)
				return;
			ResizeTextBox();
		}

		private void parent_SizeChanged(object sender, EventArgs e)
		{
			if (disposed)
				return;
			textBox.Width = parent.Width - 8;
			ResizeTextBox();
		}

		
		private void ResizeTextBox()
		{
			if (ApplicationCapabilities.Win32API.Available)
			{
				int lineCount = NativeMethods.SendMessage(textBox.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero).ToInt32();

				float spaceBetweenLines = GetSpaceBetweenLines(textBox.Font);

				// Example: 2 lines, font height 15 and extra spacing 2 give (int)(2 * 17) + 3 + 4
				// = 41. With a client height of 30 the outer Height grows by 11, which keeps the
				// borders, and it is then held at MinimumHeight or above.
				var computedHeight = (int)(lineCount * (textBox.Font.Height + spaceBetweenLines)) + 3 + 4;

				int heightDelta = computedHeight - textBox.ClientSize.Height;

				textBox.Height = Math.Max(MinimumHeight, textBox.Height + heightDelta);
			}
		}

		private static float GetSpaceBetweenLines(Font font)
		{
			float fontLineSpacing = font.FontFamily.GetLineSpacing(font.Style);

			float fontEmHeight = font.FontFamily.GetEmHeight(font.Style);
			float spaceBetweenLines = fontLineSpacing - fontEmHeight;

			float fontScalingFactor = font.Size / fontEmHeight;

			spaceBetweenLines *= fontScalingFactor;

			return spaceBetweenLines;
		}
	}
}
