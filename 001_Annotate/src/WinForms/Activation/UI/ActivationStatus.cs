/*
 * Pairs a Status with an optional error; the one-argument constructor leaves Error null.
 */
using System;

namespace Annotate.WinForms.Activation.UI {
	class ActivationStatus {
		public Status Status {
			get; set;
		}
		public Exception Error {
			get; set;
		}

		public ActivationStatus(Status status, Exception error) {
			this.Status = status;
			this.Error = error;
		}

		public ActivationStatus(Status status) {
			this.Status = status;
		}
	}
}
