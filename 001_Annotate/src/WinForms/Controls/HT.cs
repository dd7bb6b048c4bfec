/*
 * Pairs a Continue flag with a Redraw flag; the single-argument constructor sets Continue to true.
 */
namespace Annotate.WinForms.Controls
{
	public struct HT
	{
		public bool Continue { get; set; }

		public bool Redraw { get; set; }

		public HT( bool redraw )
			: this(true, redraw)
		{
		}

		public HT( bool @continue, bool redraw )
			: this()
		{
			Continue = @continue;
			Redraw = redraw;
		}
	}
}
