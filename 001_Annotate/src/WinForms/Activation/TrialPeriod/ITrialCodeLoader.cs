/*
 * Contract for loading a stored trial code and saving a new one.
 */
using System.Windows.Forms;
using Annotate.Core.View;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Activation.TrialPeriod {
    public interface ITrialCodeLoader {
        string LoadTrialCode ( ) ;
        void SaveTrialCode ( string trialCode );
    }
}
