/*
 * Declares read-only result shapes for general sign-in, Facebook sign-in and logout. Each reports
 * a success flag and an Error exception, and the sign-in results also carry a user id.
 */
using System;

namespace Fentaza.Auth {

    public interface IAuthResult {
        string UserId { get; }
        bool IsSuccess { get; }
        Exception Error { get; }
    }

    public interface IFacebookAuthResult {
        string AccessToken { get; }
        string UserId { get; }
        bool IsFirstLogin { get; }
        bool IsSuccess { get; }
        Exception Error { get; }
    }

    public interface IAuthLogoutResult {
        bool IsSuccess { get; }
        Exception Error { get; }
    }
}
