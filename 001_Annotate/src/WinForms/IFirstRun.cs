/*
 * Reports whether this is the first run and lets callers mark it complete.
 */
namespace Annotate.WinForms {
    public interface IFirstRun {
        bool IsFirstRun { get; }
        void FirstRunComplete();
    }
}
