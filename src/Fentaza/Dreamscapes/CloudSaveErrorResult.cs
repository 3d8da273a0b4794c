/*
 * Wraps a cloud store error type and message in a nested CloudSaveError, which the constructor
 * fills so error is never null.
 */
using Fentaza.CloudSave;

namespace Fentaza.Dreamscapes
{
    public class CloudSaveErrorResult
    {
        public CloudSaveError error;

        public CloudSaveErrorResult(CloudSaveErrorType errorType, string errorMessage)
        {
            error = new CloudSaveError { Error = errorType, ErrorMessage = errorMessage };
        }

        public class CloudSaveError
        {
            public CloudSaveErrorType Error;
            public string ErrorMessage;
        }
    }
}
