/*
 * Generic interface that exposes one read-only property, This, of type T.
 */
namespace Annotate.Core.Util
{
	public interface IWrite<T>
	{
		T This { get; }
	}
}
