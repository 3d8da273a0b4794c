/*
 * Read-only outcome of a Facebook logout: a success flag and an optional error, both set once.
 */
using System;

namespace Fentaza.Auth {
	public class CotcFacebookLogoutResult : IFacebookLogoutResult {
		public bool IsSuccess { get; private set; }
		public Exception Error { get; private set; }

		public CotcFacebookLogoutResult(bool isSuccess, Exception error) {
			this.IsSuccess = isSuccess;
			this.Error = error;
		}
	}
}
