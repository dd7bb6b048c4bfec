/*
 * Contract for anything that can be told to invalidate itself.
 */
namespace Annotate {
    public interface IInvalidate {
        void Invalidate();
    }
}
