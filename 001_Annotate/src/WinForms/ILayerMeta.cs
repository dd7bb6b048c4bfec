/*
 * Contract for a layer's metadata control: it exposes the layer name and its visibility,
 * selection, state and lock flags, and shows layer info. It raises events for name changes, unlock
 * and lock requests, deletion and lock removal requests.
 */
using System;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.Core.View;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms {
    public interface ILayerMeta {
        event EventHandler<TEventArgs<string>> LayerNameChanged;
        string LayerName { get; }
        bool IsLayerVisible { get; set; }
        bool IsSelected { get; set; }
        State State { get; set; }
        bool IsLocked { get; set; }
        event EventHandler<UnlockRequestEventArgs> UnlockRequest;
        event EventHandler LockRequest;
        event EventHandler Deleted;
        event EventHandler RemoveLockRequest;

        void ShowInfo(LayerInfo layerInfo);
    }
}
