/*
 * Contract for checking activation, activating from a file path and reading the expiration date.
 */
using System;

namespace Annotate.WinForms.Activation {
    public interface IAnnotateActivator {
        bool IsActivated ( );
        ActivationResult Activate ( string activationFilePath ) ;
        DateTime GetExpirationDate ( ) ;
    }
}
