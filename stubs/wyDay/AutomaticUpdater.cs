// Stand-in for wyDay.Controls.AutomaticUpdater (the client control of an update service; no
// package registry serves it and the update server is not rebuilt). Written from this program's
// callers, with only the members they use: WaitBeforeCheckSecs after EndInit it raises
// BeforeChecking; unless a handler cancels, it reports that no update was found. It downloads and
// installs nothing.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace wyDay.Controls
{
    /// <summary>
    /// What the updater does when it checks.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>Only looks whether there is an update.</summary>
        OnlyCheck
    }

    public class BeforeArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void BeforeHandler(object sender, BeforeArgs e);

    public class AutomaticUpdater : Control, ISupportInitialize
    {
        private readonly Timer timer = new Timer();
        private int waitBeforeCheckSecs = 10;

        public AutomaticUpdater()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            Size = new Size(16, 16);
            timer.Tick += timer_Tick;
        }

        /// <summary>The form whose start the check follows.</summary>
        public Form ContainerForm { get; set; }

        /// <summary>Kept for the designer; this stand-in checks on every start.</summary>
        public int DaysBetweenChecks { get; set; }

        /// <summary>The product's key at the update service.</summary>
        public string GUID { get; set; }

        public UpdateType UpdateType { get; set; }

        /// <summary>The arguments the update client would be started with.</summary>
        public string wyUpdateCommandline { get; set; }

        public int WaitBeforeCheckSecs
        {
            get { return waitBeforeCheckSecs; }
            set { waitBeforeCheckSecs = Math.Max(0, value); }
        }

        /// <summary>
        /// Raised before each check; setting Cancel skips it.
        /// </summary>
        public event BeforeHandler BeforeChecking;

        public void BeginInit()
        {
        }

        /// <summary>
        /// Starts the wait before the check.
        /// </summary>
        public void EndInit()
        {
            if (DesignMode)
                return;
            timer.Interval = Math.Max(1, waitBeforeCheckSecs * 1000);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            BeforeArgs args = new BeforeArgs();
            if (BeforeChecking != null)
                BeforeChecking(this, args);
            if (args.Cancel)
                return;
            // No update service is reached: the check finds no update.
            Text = "No update found";
            Width = TextRenderer.MeasureText(Text, Font).Width + 4;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
