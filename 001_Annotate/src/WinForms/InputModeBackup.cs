/*
 * Captures the input processor's input mode and global handler switch at construction and restores
 * both on Rollback, which can be called more than once with the same saved values.
 */
using Annotate.Core.Util;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms {
    public class InputModeBackup {
        private readonly InputMode oldInputMode;
        private readonly bool enableGlobalHandlers;

        public InputModeBackup() {
            this.oldInputMode = InputProcessor.InputMode;
            this.enableGlobalHandlers = InputProcessor.Instance.EnableGlobalHandlers;
        }

        public void Rollback() {
            InputProcessor.InputMode = this.oldInputMode;
            InputProcessor.Instance.EnableGlobalHandlers = this.enableGlobalHandlers;
        }
    }
}
