/*
 * Returns sorted copies of a list, either by a polar value computed around a fixed center or by an
 * integer key, without changing the input list.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.Test;

namespace Annotate.WinForms.Export.Rendering.Layout
{
	public class PolarSorter
	{
		private readonly Point center;

		public PolarSorter( Point center )
		{
			this.center = center;
		}

		public List<T> SortPolar<T>( List<T> points, PolarConversion<T> polarConversion )
		{
			var result = new List<T>(points);
			// Each comparison runs the conversion twice, and List.Sort is not stable, so items
			// with equal keys may come out in any order.
			result.Sort((a, b) => polarConversion(a, center).CompareTo(polarConversion(b, center)));
			return result;
		}
		public List<T> SortScalar<T>( List<T> points, IntConversion<T> conversion )
		{
			var result = new List<T>(points);
			result.Sort((a, b) => conversion(a).CompareTo(conversion(b)));
			return result;
		}
	}
}
