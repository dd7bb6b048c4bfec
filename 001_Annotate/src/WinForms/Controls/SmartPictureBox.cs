/*
 * Shows a Picture in the base picture box and switches between its rendered and plain contents as
 * the zoom changes.
 */
#region References

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Annotate.Core.Domain;

#endregion

namespace Annotate.WinForms.Controls
{
	public class SmartPictureBox : SmartPictureBoxBase
	{
		private Picture picture;
		private IContainer components;

		/// <summary>
		/// The setter ignores assignments; the image shown always comes from Picture.
		/// </summary>
		public override Image Image
		{
			get
			{
				if (Picture == null)
				{
					return null;
				}

				return Picture.RenderedContents;
			}
			set
			{
			}
		}

		protected override void OnScaleChanged(float xScale)
		{
			if (picture == null)
			{
				return;
			}
			// Within 0.1 of 1.0, for example at 0.95, the rendered contents are shown; at 0.5 or
			// 2.0 the plain contents are shown.
			if (Math.Abs(xScale - 1.0f) < 0.1f)
			{
				SetImage(picture.RenderedContents);
			}
			else
			{
				SetImage(picture.Contents);
			}
		}

		public Picture Picture
		{
			get { return picture; }
			set
			{
				picture = value;
				if (value != null)
				{
					SetImage(picture.RenderedContents);
				}
				else
				{
					SetImage(null);
				}
			}
		}

		public SmartPictureBox()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
