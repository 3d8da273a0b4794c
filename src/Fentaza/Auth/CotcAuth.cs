/*
 * Auth backend built on one CotcService that acts as both the login service and the Facebook
 * service. Init must run first. It creates that service and hooks handlers that copy each login
 * result into UserId, IsLoggedIn and FacebookId. FacebookId is taken from the result's Email. The
 * logout handler clears UserId. Every other call just forwards to the service.
 */
using Fentaza.Auth.Cotc;
using CotcSdk;

namespace Fentaza.Auth {
	public class CotcAuth : AuthBase {
		private AppENV env;

		public CotcAuth() {
		}

		public override bool IsFacebookLoggedIn {
			get {
				return _facebookService.IsFacebookLoggedIn;
			}
		}

		public override void Init() {
			var s = new CotcService();
			_authService = s;
			_facebookService = s;

			IsInitialized = true;

			_authService.OnLogin += (res) => {
				var auth = res as CotcAuthResult;  
				UserId = auth.UserId;
				IsLoggedIn = auth.IsSuccess;
				FacebookId = auth.Email;
			};

			_authService.OnLogout += (isLogoutSuccessful) => {
				IsLoggedIn = !isLogoutSuccessful;
				UserId = null;
			};
		}

		public override void Login() {
			_authService.Login();
		}

		public override void LoginWithFacebook() {
			_facebookService.Login();
		}

		public override void LogoutFromFacebook() {
			_facebookService.Logout();
		}

		public override AppENV Env {
			get {
				return env;
			}

			set {
				if (UnityEngine.Debug.isDebugBuild)
					UnityEngine.Debug.LogWarning("set login env");
				// PRODUCTION maps to environment index 1 in CotcSettings; every other value maps
				// to 0.
				CotcSettings.Instance.SelectedEnvironment = (value == AppENV.PRODUCTION) ? 1 : 0;
				env = value;
			}
		}

		public override void Logout() {
			_facebookService.Logout();
		}

		public override void GetServerTime(System.Action<IGetTimeResult> onGetTime) {
			_authService.GetServerTime(onGetTime);
		}
	}
}
