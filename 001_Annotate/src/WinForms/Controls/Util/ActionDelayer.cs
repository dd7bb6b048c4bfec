/*
 * Debounces calls to a delegate: every DelayAction replaces the pending delegate and arguments and
 * restarts a one-shot timer, so only the last call in a burst runs. When the timer fires, the
 * delegate runs through the IInvoke owner. A Control owner is wrapped in ControlInvoke, which runs
 * it on the control's thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace Annotate.WinForms.Controls.Util {
	public class ActionDelayer : IDisposable {
		private readonly object stateLock = new object();
		private readonly IInvoke owner;
		private readonly Timer delayer;
		private Delegate action;
		private object[] args;
		private readonly int delay;
		private bool enabled = true;
		
		public bool Enabled {
			get { return enabled; }
			set { this.enabled = value; }
		} 

		public ActionDelayer(Control owner, int delay) {
			this.owner = new ControlInvoke(owner);
			this.delay = delay;
			delayer = new Timer(TimerCallback);
		}

		public ActionDelayer(IInvoke owner, int timeout) {
			this.owner = owner;
			delay = timeout;
			this.delayer = new Timer(TimerCallback);
		}

		private void TimerCallback(object state) {
			Delegate actionToPerform = null;
			object[] argsToPass = null;
			lock (stateLock) {
				if (this.action != null) {
					argsToPass = args;
					actionToPerform = this.action;
				}
			}
			if (actionToPerform != null) {
				// The snapshot taken under the lock is used here, so a later DelayAction cannot
				// swap the arguments mid-call.
				owner.Invoke(() => actionToPerform.DynamicInvoke(argsToPass));
			}
		}

		public void DelayAction(Delegate action, params object[] args) {
			if (Enabled) {
				// With delay 300, calls at 0 ms and 200 ms leave only the second delegate, which
				// fires at 500 ms.
				delayer.Change(Timeout.Infinite, Timeout.Infinite);
				lock (stateLock) {
					this.action = action;
					this.args = args;
					delayer.Change(delay, Timeout.Infinite);
				}
			}
			else {
				// When disabled, the delegate runs at once on the caller's thread, without going
				// through the owner.
				action.DynamicInvoke(args);
			}
		}

		public void Dispose() {
			try {
				delayer.Dispose();
			}
			catch (Exception e) {
				Trace.WriteLine("Error while disposing ActionDelayer object : " + e);
				throw;
			}
			// Once Enabled is false, later DelayAction calls run directly instead of touching the
			// disposed timer.
			enabled = false;
			action = null;
			args = null;
		}
	} 
}
