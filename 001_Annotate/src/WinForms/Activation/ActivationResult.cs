/*
 * Carries the outcome of one activation attempt and works out the expiry date to store locally
 * from it.
 */
using System;

namespace Annotate.WinForms.Activation {
	public class ActivationResult {
		public bool Success {
			get; set;
		}

		public DateTime? ExpirationDate {
			get; set;
		}

		public bool IsReactivation {
			get; set;
		}

		public Exception Error {
			get; set;
		}

		public ActivationResult(bool result, DateTime? expirationDate, bool isReactivation) {
			this.Success = result;
			this.ExpirationDate = expirationDate;
			this.IsReactivation = isReactivation;
		}

		/// <summary>
		/// For a reactivation the server's date is used, or the old expiry is kept if none came
		/// back. Otherwise a year is added to the later of now and the old expiry, e.g. an old
		/// expiry one month ahead yields that date plus 365 days.
		/// </summary>
		public DateTime GetExpiryDate(DateTime oldExpiration) {
			DateTime newDate;
			if (IsReactivation) {
				if (ExpirationDate != null) {
					newDate = ExpirationDate.Value;
				} else {
					return oldExpiration;
				}
			} else {
				DateTime now = DateTime.Now;
				DateTime baseDate = (now > oldExpiration) ? now : oldExpiration;
				newDate = baseDate.AddDays(365);
			}
			return newDate;
		}
	}
}
