/*
 * Delegate types that convert an instance to an int, or to polar coordinates about a centre point.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Export.Layout;

namespace Annotate.Test {
    public delegate int IntConversion<TFrom>(TFrom instance);
    public delegate PolarCoordinates PolarConversion<TFrom>(TFrom instance, Point center);
}
