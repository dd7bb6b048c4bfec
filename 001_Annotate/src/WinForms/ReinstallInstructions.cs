/*
 * Pairs a manual install link with a message, both set in the constructor and changeable later.
 */
namespace Annotate.WinForms {

    public class ReinstallInstructions {
        public ReinstallInstructions(string manualInstallLink, string message) {
            this.ManualInstallLink = manualInstallLink;
            this.Message = message;
        }

        public string ManualInstallLink { get; set; }
        public string Message { get; set; }
    }
}
