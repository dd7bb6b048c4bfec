/*
 * Shows hint text in a Label. Fixed tables map InputMode and UIMode values to strings, mostly
 * taken from resources. Mode hints and free messages are then written to the label's Text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms {
	public class LabelHintProvider : IHintProvider {
		private readonly Label hintLabel;
		
		private Dictionary<InputMode, string> hints = new Dictionary<InputMode, string>();
		private Dictionary<UIMode, string> uiHints = new Dictionary<UIMode, string>();

		public LabelHintProvider(Label hintLabel) {
			this.hintLabel = hintLabel;
			hints[InputMode.Annotation] = Resources.HintAnnotationMode;
			hints[InputMode.Crop] = Resources.HintCrop;
			hints[InputMode.CannotAnnotate] = "This image cannot be annotated";

			uiHints[UIMode.Browse] = Resources.BrowseHint;
			uiHints[UIMode.Export] = Resources.ExportHint;
			uiHints[UIMode.Help] = Resources.HelpHint;
			uiHints[UIMode.Preferences] = Resources.PreferencesHint;

			// Setting Text to null here means the label starts empty, whatever text it already
			// held.
			ClearHint();
		}

		public void ProvideHint(string message) {
			hintLabel.Text = message;
		}

		public void ClearHint() {
			hintLabel.Text = null;
		}

		public void ProvideHint(InputMode inputMode) {
			string hint;
			// A mode with no entry leaves the current text unchanged instead of clearing it. For
			// example, an unmapped InputMode keeps showing the previous hint.
			if (hints.TryGetValue(inputMode, out hint)) {
				ProvideHint(hint);
			}
		}

		public void ProvideHint(UIMode mode) {
			string hint;
			if (uiHints.TryGetValue(mode, out hint)) {
				ProvideHint(hint);
			}
		}
	}
}
