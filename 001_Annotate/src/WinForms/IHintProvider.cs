/*
 * Shows a hint from a message, an input mode or a UI mode, or clears it.
 */
namespace Annotate.WinForms {
    public interface IHintProvider {
        void ProvideHint(string message);
        void ClearHint();
        void ProvideHint(InputMode inputMode);
        void ProvideHint(UIMode mode);
    }
}
