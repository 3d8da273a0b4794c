/*
 * Login outcome holding a user id, a success flag and an error. The error-only constructor marks
 * failure with an empty user id. The other constructor defaults to success with no error.
 */
using System;

namespace Fentaza.Auth {
	public class PFAuthResult : IAuthResult {
		public string UserId { get; private set; }
		public bool IsSuccess { get; private set; }
		public Exception Error { get; private set; }

		public PFAuthResult(string userId, bool isSuccess = true, Exception error = null) {
			this.UserId = userId;
			this.IsSuccess = isSuccess;
			this.Error = error;
		}

		public PFAuthResult(Exception error) {
			this.UserId = string.Empty;
			this.IsSuccess = false;
			this.Error = error;
		}

		public override string ToString() {
			return string.Format("[CotcFacebookAuthResult: UserId={0}, IsSuccess={1}, Error={2}]", UserId, IsSuccess, Error);
		}
	}
}
