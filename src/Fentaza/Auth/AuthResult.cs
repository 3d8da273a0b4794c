using System;

namespace Fentaza.Auth
{
    /// <summary>
    /// Outcome of TTAuth's login stream; Error is set only on failure.
    /// </summary>
    public class AuthResult
    {
        public bool IsSuccess { get; private set; }
        public Exception Error { get; private set; }

        public AuthResult(bool isSuccess, Exception error = null)
        {
            IsSuccess = isSuccess;
            Error = error;
        }
    }
}
