/*
 * Declares Action delegates with zero, two or three parameters, and Func delegates with zero to
 * three parameters that return TResult.
 */
using System;

namespace Annotate.Core.Util
{
	public delegate void Action();
	public delegate void Action<T1, T2>(T1 t1, T2 t2);
	public delegate void Action<T1, T2, T3>(T1 t1, T2 t2, T3 t3);
	public delegate TResult Func<TResult>();
	public delegate TResult Func<T, TResult>(T arg);
	public delegate TResult Func<T1, T2, TResult>(T1 t1, T2 t2);
	public delegate TResult Func<T1, T2, T3, TResult>(T1 t1, T2 t2, T3 t3);
}
