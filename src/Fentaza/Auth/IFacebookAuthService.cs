/*
 * Describes a Facebook login service whose Login and Logout report their outcome through the
 * settable callback properties instead of return values.
 */
using System;

namespace Fentaza.Auth {

    public interface IFacebookAuthService {

        Action<IFacebookAuthResult> OnFacebookLogin { get; set; }
        Action<IFacebookLogoutResult> OnFacebookLogout { get; set; }        
        bool IsFacebookLoggedIn {get;}
        void Login();
        void Logout();
    }

    public interface IFacebookLogoutResult {        
        bool IsSuccess { get; }
        Exception Error { get; }
    }
}
