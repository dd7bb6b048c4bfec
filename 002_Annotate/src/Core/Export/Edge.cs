/*
 * Edges of an area, where Top, TOP, Bottom and BOTTOM are aliases of Upper and Lower.
 */
namespace Annotate.Core.Export
{
		public enum Edge : int
		{
			Upper,
			Lower,
			Inset,
			Left,
			Right,

			Top = Upper, TOP = Upper,
			Bottom = Lower, BOTTOM = Lower
		}
}
