/*
 * Choice of close behavior: unknown, close or minimize.
 */
namespace Annotate.WinForms
{
    public enum CloseBehavior
    {
        Unknown,
        Close,
        Minimize
    }
}
