/*
 * View that raises GoExpert and shows trial expiry, or eligibility expiry with its last version.
 */
using System;

namespace Annotate.WinForms.Activation.UI {
	public interface ITrialView {
		event EventHandler GoExpert;

		void IndicateTrialExpired();
		void IndicateEligibilityExpired ( DateTime dueDate, System.Version lastVersion ) ;
	}
}
