/*
 * Stores a point as a radius and an angle in radians, converted from rectangular screen
 * coordinates around a chosen center. The comparison orders points by angle, largest first, for
 * laying annotations out in a circle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Annotate.WinForms.Drawing;

namespace Annotate.Core.Export.Layout
{
	[DebuggerDisplay("{Theta} deg ({ThetaDeg}), {R}")]
	public struct PolarCoordinates : IComparable<PolarCoordinates>
	{
		public double R { get; private set; }
		public double Theta { get; private set; }
		public double ThetaDeg { get { return RadToDeg(Theta); } }

		public PolarCoordinates( double r, double theta )
			: this()
		{
			R = r;
			Theta = theta;
		}

		public static double DegToRad( double deg )
		{
			double rad = deg * (Math.PI / 180);
			return rad;
		}

		public static double RadToDeg( double rad )
		{
			double deg = rad * (180 / Math.PI);
			return deg;
		}

		public static PolarCoordinates FromRectangular( Point point )
		{
			// Measures from the origin (0,0).
			return FromRectangular(point, new Point());
		}

		public static PolarCoordinates FromRectangular( Point point, Point center )
		{
			double r = Geometry.DistanceF(point, center);
			double x = (point.X - center.X);
			double y = (point.Y - center.Y);
			// Atan2 returns an angle in (-π, π]. Because GDI's y axis points down, a positive
			// angle turns clockwise on screen: a point directly below the center gives π/2.
			double theta = Math.Atan2(y, x);

			return new PolarCoordinates(r, theta);
		}

		/// <summary>
		/// Use to sort annotations in circle
		/// </summary>
		public int CompareTo( PolarCoordinates other )
		{
			// Negated, so the larger angle sorts first: 1.0 rad comes before 0.5 rad. The radius
			// plays no part, so points at equal angles compare equal.
			return -1 * Theta.CompareTo(other.Theta);
		}
	}
}
