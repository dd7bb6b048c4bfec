/*
 * Lays a semi-transparent ShadeForm over the owner's client area while a modal dialog is open. The
 * constructor creates the shade hidden at zero opacity and keeps it aligned with the owner through
 * the owner's move and resize events. ShowDialog starts a fade-in, blocks on the dialog, then
 * starts a fade-out. One WinForms timer drives both fades, stepping the opacity every 50 ms in the
 * direction set by the last Begin call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Instrumentation;

namespace Annotate.WinForms
{
    public class Shader : IDisposable
    {
        private const double startOpacity = 0.05;
        private const double endOpacity = 0.55;

        /// <summary>
        /// Durations are in milliseconds, because timer_Tick divides by them and multiplies by the
        /// 50 ms interval.
        /// </summary>
        private int fadeInDuration = 800;
        private int fadeOutDuration = 300;

        private readonly Form owner;
        private ShadeForm shade;
        private Timer timer;
        /// <summary>
        /// +1 raises the opacity on each tick and -1 lowers it.
        /// </summary>
        private int shadeDirection = 1;
        private int fadeDuration;

        public int FadeInDuration
        {
            get { return fadeInDuration; }
            set { fadeInDuration = value; }
        }

        public int FadeOutDuration
        {
            get { return fadeOutDuration; }
            set { fadeOutDuration = value; }
        }

        public Form Owner
        {
            get { return owner; }
        }

        public Shader(Form owner)
        {
            this.owner = owner;

            timer = new Timer();
            timer.Interval = 50;
            timer.Tick += timer_Tick;

            shade = new ShadeForm();
            shade.Owner = owner;
            shade.Size = owner.ClientSize;

            Point location = OffsetLocationByCaptionHeight(owner);
            shade.Location = location;
            owner.SizeChanged += owner_SizeChanged;
            owner.LocationChanged += owner_LocationChanged;

            shade.Show();
            // Shown once, then hidden at zero opacity, so it stays invisible until BeginFadeIn.
            shade.Visible = false;
            shade.Opacity = 0;
            shade.Invalidate();
        }

        private Point OffsetLocationByCaptionHeight(Form owner)
        {
            Point location = owner.Location;
            // Half the width left after the client area, e.g. 816 outer and 800 client gives 8 px
            // per side.
            int borderWidth = (owner.Width - owner.ClientSize.Width)/2;
            location.Offset(borderWidth, SystemInformation.CaptionHeight + SystemInformation.BorderSize.Height*3 + 1);
            return location;
        }

        private void BeginFadeIn(int duration)
        {
            fadeDuration = duration;
            // Only fade-in resets the opacity; fade-out starts from wherever the fade-in stopped.
            shade.Opacity = startOpacity;
            shadeDirection = 1;
            shade.Visible = true;
            timer.Enabled = true;
        }

        private void BeginFadeOut(int duration)
        {
            fadeDuration = duration;
            shadeDirection = -1;
            shade.Visible = true;
            timer.Enabled = true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Step per tick. Fade-in over 800 ms: 0.5/800*50 = 0.03125; fade-out over 300 ms:
            // about 0.083.
            double opacityChunk = ((endOpacity - startOpacity)/fadeDuration)*timer.Interval;

            shade.Opacity += (shadeDirection*opacityChunk);
            // Stops just past the top of the range, or once the opacity is near zero.
            if (shade.Opacity > endOpacity || shade.Opacity <= 0.001)
            {
                timer.Enabled = false;
            }
        }

        private void owner_LocationChanged(object sender, EventArgs e)
        {
            var form = (Form)sender;
            shade.Location = OffsetLocationByCaptionHeight(form);
        }

        private void owner_SizeChanged(object sender, EventArgs e)
        {
            var form = (Form)sender;
            // Sized from the owner's outer size minus the borders and caption offset, whereas the
            // constructor uses ClientSize.
            shade.Size = form.Size - new Size(SystemInformation.Border3DSize.Width*2,
                SystemInformation.CaptionHeight + SystemInformation.BorderSize.Height * 3 + 1);
        }

        public void Dispose()
        {
            // Leaves the owner's event handlers attached.
            timer.Dispose();
            shade.Dispose();
        }

        public DialogResult ShowDialog(CommonDialog dialog, IWin32Window dialogParent)
        {
            return ShowDialog(dialog.ShowDialog, dialogParent);
        }

        public DialogResult ShowDialog(Form dialog, IWin32Window dialogParent)
        {
            return ShowDialog(dialog.ShowDialog, dialogParent);
        }

        /// <summary>
        /// showDialog blocks, but its modal loop still runs the timer's ticks, so the fade animates
        /// while the dialog is open.
        /// </summary>
        private DialogResult ShowDialog(Show showDialog, IWin32Window dialogParent)
        {
            if (ApplicationCapabilities.TransparentForms.Available)
            {
                BeginFadeIn(FadeInDuration);
                DialogResult result = showDialog(dialogParent);
                BeginFadeOut(FadeOutDuration);
                return result;
            }
            // Without transparent forms, the dialog is shown with no shading.
            return showDialog(dialogParent);
        }

        private delegate DialogResult Show(IWin32Window dialogParent);
    }
}
