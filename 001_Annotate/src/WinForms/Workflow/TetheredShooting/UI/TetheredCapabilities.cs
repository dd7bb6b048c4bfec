/*
 * Tells the view whether the chosen source can capture; built only for camera sources.
 */
namespace Annotate.WinForms.Workflow.TetheredShooting.UI
{
    public class TetheredCapabilities
    {
        public bool SupportsCapture { get; private set; }

        public TetheredCapabilities(bool supportsCapture)
        {
            SupportsCapture = supportsCapture;
        }
    }
}
