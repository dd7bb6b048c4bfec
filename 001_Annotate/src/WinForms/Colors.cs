/*
 * Shared colours used for selected and unselected entries in the layer list.
 */
using System.Drawing;

namespace Annotate.WinForms
{
	public static class Colors
	{
		public static Color LayerListSelected = Color.FromArgb(211, 234, 211);
		public static Color LayerListUnselected = Color.DimGray;
	}
}
