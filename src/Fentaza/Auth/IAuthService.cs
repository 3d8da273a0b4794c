using System;

namespace Fentaza.Auth
{
    /// <summary>
    /// A sign-in backend. Login and Logout report through OnLogin and OnLogout.
    /// </summary>
    public interface IAuthService
    {
        Action<IAuthResult> OnLogin { get; set; }
        Action<bool> OnLogout { get; set; }

        void Login();
        void Logout();
        void GetServerTime(Action<IGetTimeResult> onGetTime);
    }
}
