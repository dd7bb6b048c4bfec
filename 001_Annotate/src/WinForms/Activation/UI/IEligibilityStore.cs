/*
 * Store that persists and loads a version series and reports activation, validity, expiration date
 * and debug text.
 */
using System;

namespace Annotate.WinForms.Activation.UI {
	public interface IEligibilityStore {
        void PersistVersions ( VersionSeries correctVersions ) ;
        bool IsActivated ( ) ;
        bool IsValid ( );
		VersionSeries Load();
        DateTime GetExpirationDate ( );
        string GetDebugInfo ( ) ;
	}
}
