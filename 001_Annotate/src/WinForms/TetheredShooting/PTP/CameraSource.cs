/*
 * Adapts an IDevice to an image source. The constructor subscribes to the device's NewItem and
 * forwards each item's file path as NextPicture, whatever the value of Enabled. Turning Enabled on
 * registers device events with the temporary folder unless they are attached already, and turning
 * it off unregisters them. EnsureAttached checks the connection first, then registers the same
 * way.
 */
using System;
using Annotate.Core.Util;
using Annotate.PTP;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.TetheredShooting.PTP
{
    public class CameraSource : IImageSource, ICameraSource
    {
        private IDevice device;
        public event EventHandler<TEventArgs<string>> NextPicture;

        private bool enabled = false;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (value)
                {
                    if (!device.IsEventAttached)
                    {
                        device.RegisterEvents(temporaryFolder);
                    }
                }
                else
                    device.UnregisterEvents();
            }
        }

        public bool SupportsCapture { get { return device.SupportsCapture; } }
        /// <summary>
        /// The folder handed to RegisterEvents each time events are attached.
        /// </summary>
        private readonly string temporaryFolder;

        public CameraSource(IDevice device, string temporaryFolder)
        {
            this.device = device;
            this.temporaryFolder = temporaryFolder;

            this.device.NewItem += device_NewItem;
        }

        void device_NewItem(object sender, NewItemEventArgs e)
        {
            EventHandler<TEventArgs<string>> handler = NextPicture;
            if (handler != null) handler(this, new TEventArgs<string>(e.FilePath));
        }

        public void Dispose()
        {
            // Only unregisters device events; the NewItem subscription stays.
            device.UnregisterEvents();
        }

        public void EnsureAttached()
        {
            device.CheckConnection();
            if (!device.IsEventAttached)
            {
                device.RegisterEvents(temporaryFolder);
            }
        }
    }
}
