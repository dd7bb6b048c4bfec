/*
 * Activation dialog that raises Activate and Purchase events, shows progress, failure with its
 * exception or success, and is shown modally.
 */
using System;
using System.Windows.Forms;

namespace Annotate.WinForms.Activation.UI {
    public interface IActivationView {
        event EventHandler Activate;
        event EventHandler Purchase;

        void IndicateActivationInProgress ( );
        void IndicateActivationFailed ( Exception ex ) ;
        void IndicateActivationSucceeded ( ) ;
		DialogResult ShowDialog
			(
			);
	}
}
