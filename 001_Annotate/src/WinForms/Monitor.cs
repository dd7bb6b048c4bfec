/*
 * Fits a form to the primary screen's working area, either by shrinking it to 90% when its
 * bottom-right corner falls outside or by centring it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Annotate.WinForms
{
	public class Monitor
	{
		public static void AdaptToSmallMonitor(Form form)
		{
			Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;

			if (!workingArea.Contains(form.Location.X + form.Width, form.Location.Y + form.Height))
			{
				Size workingSize = workingArea.Size;

				// With a 1920x1040 working area the form becomes 1728x936 and is placed at (96,
				// 52).
				int width = (int) (workingSize.Width * 0.9);
				int height = (int)(workingSize.Height * 0.9);
				int x= (int)(workingSize.Width * 0.05);
				int y= (int)(workingSize.Height * 0.05);
	
				form.Size = new Size(width, height);
				form.Location = new Point(x, y);
			}
		}

		public static void Center(Form form)
		{
			Rectangle screen = Screen.PrimaryScreen.WorkingArea;

			int x = (screen.Width - form.Width)/2;
			int y = (screen.Height - form.Height)/2;

			// A form larger than the area gives a negative offset, which is clamped to 0 so the
			// top-left corner stays on screen.
			form.Location = new Point(Math.Max(0, x), Math.Max(0, y));
		}
	}
}
