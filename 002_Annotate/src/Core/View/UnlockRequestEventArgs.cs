/*
 * Carries a password to an unlock handler and brings back whether unlocking succeeded; both start
 * unset.
 */
using System;
using Annotate.Core.Domain;

namespace Annotate.Core.View {

	public class UnlockRequestEventArgs : System.EventArgs {

		private bool unlocked = false;
		private string password = null;

		public bool UnlockSuccessful {
			get { return this.unlocked; }
			set { this.unlocked = value; }
		}

		public string Password {
			get { return this.password; }
			set { this.password = value; }
		}
	}
}
