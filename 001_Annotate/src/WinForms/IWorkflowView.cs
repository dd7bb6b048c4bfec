/*
 * Workflow window that asks about a community version update, shows reinstall info, invokes
 * delegates, resumes, and switches between annotate and export modes.
 */
using System.Windows.Forms;

namespace Annotate.WinForms {
    public interface IWorkflowView : IWin32Window {
        bool AskIfUpdateToCommunityVersion(out bool mayAskAgain);
        void ShowLastReinstallInfo ( ReinstallInstructions obj ) ;
        void Invoke ( MethodInvoker invoker ) ;
        void Resume ( ) ;
        void SwitchToAnnotateMode();
		void SwitchToExportMode();

	}
}
