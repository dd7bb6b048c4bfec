/*
 * Assigning ParentControl moves the SizeChanged handler from the old parent to the new one and
 * sets the text box width to the parent's width. Later parent resizes set the width to the
 * parent's width minus 8 and then resize; text edits also trigger a resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Instrumentation;
using Annotate.WinForms.Controls.Util;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// Sizes a TextBox the same way as AutoRichTextBoxResizer. Its parent and text box handlers stay
	/// attached until the text box is disposed.
	/// </summary>
	public class AutoTextboxResizer
	{
		private const int EM_GETLINECOUNT = 0xba;

		private readonly TextBox textBox;
		private Control parent;

		private int minimumHeight;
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
				if (parent != null)
					parent.SizeChanged -= parent_SizeChanged;
				parent = value;
				if (parent != null)
				{
					parent.SizeChanged += parent_SizeChanged;
					textBox.Width = parent.Width;
				}
			}
		}

		/// <summary>
		/// The text box is assigned first because the ParentControl setter reads it. Assigning
		/// MinimumHeight triggers the initial resize.
		/// </summary>
		public AutoTextboxResizer(Control parent, TextBox textBox)
		{
			this.textBox = textBox;
			ParentControl = parent;

			this.textBox.TextChanged += textBox_TextChanged;
			this.textBox.Disposed += textBox_Disposed;
			MinimumHeight = 40;
		}

		private void textBox_Disposed(object sender, EventArgs e)
		{
			textBox.TextChanged -= textBox_TextChanged;
			if (parent != null)
				parent.SizeChanged -= parent_SizeChanged;
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			ResizeTextBox();
		}

		private void parent_SizeChanged(object sender, EventArgs e)
		{
			textBox.Width = parent.Width - 8;
			ResizeTextBox();
		}

		/// <summary>
		/// Nothing happens when the Win32 API is unavailable. The line count comes from
		/// EM_GETLINECOUNT. The gap between the computed height and the client height is added to
		/// the outer Height, which keeps the border size, and the result is held at MinimumHeight
		/// or above.
		/// </summary>
		private void ResizeTextBox()
		{
			if (ApplicationCapabilities.Win32API.Available)
			{
				int lineCount = NativeMethods.SendMessage(textBox.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero).ToInt32();

				float spaceBetweenLines = GetSpaceBetweenLines(textBox.Font);

				var computedHeight = (int)(lineCount * (textBox.Font.Height + spaceBetweenLines)) + 3 + 4;

				int heightDelta = computedHeight - textBox.ClientSize.Height;

				textBox.Height = Math.Max(MinimumHeight, textBox.Height + heightDelta);
			}
		}

		/// <summary>
		/// Converts the gap between line spacing and em height from design units into units of
		/// font.Size. For example, line spacing 2355, em height 2048 and size 12 give 307 * 12 /
		/// 2048 ≈ 1.8.
		/// </summary>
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
