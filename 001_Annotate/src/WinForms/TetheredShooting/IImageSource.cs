using System;
using Annotate.Core.Util;

namespace Annotate.WinForms.TetheredShooting
{
    /// <summary>
    /// Delivers the path of each new picture while enabled.
    /// </summary>
    public interface IImageSource : IDisposable
    {
        event EventHandler<TEventArgs<string>> NextPicture;

        bool Enabled { get; set; }
    }
}
