/*
 * Fades a form's opacity between MinOpacity and MaxOpacity as the mouse enters or leaves the form
 * or any of its child controls. The constructor hooks the form and, recursively, every nested
 * control, and it hooks ControlAdded so that controls added later are hooked as well. Mouse enter
 * starts a fade in and mouse leave starts a fade out. BeginFadein and BeginFadeout store the start
 * opacity, target and direction, which a 32 ms timer then steps toward the target. With
 * LockOnFocus set, entering the form or a control jumps straight to MaxOpacity, and leaving does
 * not fade out while the form is focused.
 */
using System;
using System.Windows.Forms;
using Annotate.Core.Instrumentation;

namespace Annotate.WinForms.Dialogs
{
	public class FormFader
	{
		Timer timerFader;
		/// <summary>
		/// Total fade time in milliseconds, used with the timer interval to size each opacity step.
		/// </summary>
		int fadeDuration = 550;
		FadeDirection direction;
		double endOpacity;
		double startOpacity;

		Form form;

		public double MaxOpacity { get; set; }
		public double MinOpacity { get; set; }
		public bool LockOnFocus { get; set; }

		public FormFader(Form form)
		{
			MinOpacity = 0.33d;
			MaxOpacity = 0.75d;

			this.form = form;

			timerFader = new Timer();
			timerFader.Interval = 32;
			timerFader.Tick += new EventHandler(timerFader_Tick);

			// The initial opacity is only applied when the platform supports transparent forms.
			if (ApplicationCapabilities.TransparentForms.Available)
			{
				form.Opacity = 0.5d;
			}

			HookSingleControl(form);
		}

		void Control_ControlAdded(object sender, ControlEventArgs e)
		{
			HookSingleControl(e.Control);
		}

		void HookSingleControl(Control form)
		{
			form.MouseEnter += new EventHandler(Form_MouseEnter);
			form.MouseLeave += new EventHandler(Form_MouseLeave);
			form.Enter += new EventHandler(Form_Enter);

			HookControls(form);

			form.ControlAdded += new ControlEventHandler(Control_ControlAdded);
		}

		void HookControls(Control ce)
		{
			foreach (Control c in ce.Controls)
			{
				c.MouseEnter += new EventHandler(ControlMouseEnter);
				c.MouseLeave += new EventHandler(ControlMouseLeave);
				c.Enter += new EventHandler(Form_Enter);
				c.ControlAdded += new ControlEventHandler(Control_ControlAdded);

				HookControls(c);
			}
		}

		void Form_Enter(object sender, EventArgs e)
		{
			if (LockOnFocus)
			{
				form.Opacity = MaxOpacity;
			}
		}

		void Form_MouseEnter(object sender, EventArgs e)
		{
			BeginFadein();
		}

		void Form_MouseLeave(object sender, EventArgs e)
		{
			// Fades out unless the form is focused and LockOnFocus is set.
			if (!form.Focused || !LockOnFocus)
				BeginFadeout();
		}

		void ControlMouseEnter(object sender, EventArgs e)
		{
			BeginFadein();
		}

		void ControlMouseLeave(object sender, EventArgs e)
		{
			if (!form.Focused || !LockOnFocus)
				BeginFadeout();
		}

		void BeginFadein()
		{
			endOpacity = MaxOpacity;
			// The fade starts from the current opacity, so a fade in can take over partway through
			// a fade out.
			startOpacity = form.Opacity;
			direction = FadeDirection.In;
			timerFader.Enabled = true;
		}

		void BeginFadeout()
		{
			endOpacity = MinOpacity;
			startOpacity = form.Opacity;
			direction = FadeDirection.Out;
			timerFader.Enabled = true;
		}

		void timerFader_Tick(object sender, EventArgs e)
		{
			// The step is fixed for the whole fade, so it takes about fadeDuration ms whatever the
			// span. For example, going from 0.5 to 0.75 gives 0.25 / 550 * 32 ≈ 0.0145 per tick,
			// about 18 ticks. If start equals end, the step is zero and the check below stops the
			// timer on the first tick.
			double change = Math.Abs((startOpacity - endOpacity) / fadeDuration) * timerFader.Interval;
			if (direction == FadeDirection.In)
			{
				form.Opacity += change;
				if (form.Opacity >= endOpacity)
				{
					timerFader.Enabled = false;
					return;
				}
			}
			else
			{
				form.Opacity -= change;
				if (form.Opacity <= endOpacity)
				{
					timerFader.Enabled = false;
				}
			}
		}

		public enum FadeDirection
		{
			In, Out
		}
	}
}
