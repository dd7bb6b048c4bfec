/*
 * Event data that carries one typed value, such as a closed Picture.
 */
namespace Annotate.Core.Util {
	using System;
	using System.Diagnostics;

	[DebuggerStepThrough]
	public class TEventArgs<T> : EventArgs {
		public T Value { get; set; }

		public TEventArgs(T value) {
			Value = value;
		}
	}
}
