/*
 * Outcome of a Facebook login: access token, user id, whether this is the first login, success
 * flag and error. The full constructor defaults IsSuccess to true and Error to null. The
 * error-only constructor records a failure with empty strings and IsFirstLogin false. ToString
 * lists all five values.
 */
using System;

namespace Fentaza.Auth {
	public class CotcFacebookAuthResult : IFacebookAuthResult {
		public string AccessToken { get; private set; }
		public string UserId { get; private set; }
		public bool IsFirstLogin { get; private set; }
		public bool IsSuccess { get; private set; }
		public Exception Error { get; private set; }

		public CotcFacebookAuthResult(string accessToken, string userId, bool isFirstLogin, bool isSuccess = true, Exception error = null) {
			this.AccessToken = accessToken;
			this.UserId = userId;
			this.IsFirstLogin = isFirstLogin;
			this.IsSuccess = isSuccess;
			this.Error = error;
		}

		public CotcFacebookAuthResult(Exception error) {
			this.AccessToken = string.Empty;
			this.UserId = string.Empty;
			this.IsFirstLogin = false;
			this.IsSuccess = false;
			this.Error = error;
		}

		public override string ToString() {
			return string.Format("[CotcFacebookAuthResult: AccessToken={0}, UserId={1}, IsFirstLogin={2}, IsSuccess={3}, Error={4}]"
				, AccessToken, UserId, IsFirstLogin, IsSuccess, Error);
		}
	}
}
