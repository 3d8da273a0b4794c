/*
 * Outcome of a login, carrying a user id, an email, a success flag and an error. The error-only
 * constructor marks failure and sets both strings to empty rather than null. Readers such as
 * CotcAuth's login handler therefore get empty values.
 */
using System;

namespace Fentaza.Auth {
	public class CotcAuthResult : IAuthResult {
		public string UserId { get; private set; }
		public string Email;
		public bool IsSuccess { get; private set; }
		public Exception Error { get; private set; }

		public CotcAuthResult(string userId, string email, bool isSuccess = true, Exception error = null) {
			this.UserId = userId;
			this.Email = email;
			this.IsSuccess = isSuccess;
			this.Error = error;
		}

		public CotcAuthResult(Exception error) {
			this.UserId = string.Empty;
			this.Email = string.Empty;
			this.IsSuccess = false;
			this.Error = error;
		}

		public override string ToString() {
			return string.Format("[CotcAuthResult: UserId={0}, Email={1}, IsSuccess={2}, Error={3}]"
				, UserId, Email, IsSuccess, Error);
		}
	}
}
