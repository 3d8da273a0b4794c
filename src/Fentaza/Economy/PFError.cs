/*
 * Exception that carries a PlayFab error. Its message comes either from the error or from the
 * caller, and the raw PlayFabError remains available as ErrorData.
 */
using System;
using PlayFab;

namespace Fentaza.Economy {
    public class PFError : System.Exception
    {
        public PFError(PlayFabError errorData) : base(errorData.ErrorMessage)
        {
            this.ErrorData = errorData;
        }

        public PFError(string errorMessage, PlayFabError errorData) : base(errorMessage)
        {
            this.ErrorData = errorData;
        }

        public PlayFabError ErrorData { get; }
    }
}
