using System;
using System.Collections.Generic;
using Annotate.Core.Util;
using Annotate.PTP;
using Annotate.WinForms.TetheredShooting;
using Annotate.WinForms.Workflow.TetheredShooting.UI;

namespace Annotate.WinForms.Workflow.TetheredShooting
{
    /// <summary>
    /// The tethered shooting window as TetheredController drives it; it also answers the
    /// gateway's prerequisite questions.
    /// </summary>
    public interface ITetheredView : IGatewayUI
    {
        event EventHandler<TEventArgs<bool>> EnabledChanged;
        event EventHandler<TEventArgs<Annotate.Core.Util.Func<IImageSource>>> SourceChanged;
        event EventHandler<TEventArgs<string>> ItemActivated;
        event EventHandler<TEventArgs<string>> ItemRemoved;
        event EventHandler<TEventArgs<ISourceView>> Capture;

        TetheredOptions Options { get; }

        TetheredCapabilities Capabilities { get; set; }

        void SetSources(IEnumerable<ISourceView> sources);

        void AddPicture(string path);
    }
}
