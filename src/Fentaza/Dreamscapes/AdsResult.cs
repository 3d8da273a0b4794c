/*
 * Holds one ad show outcome plus an optional error and cancel flag. IsSuccess is false only when
 * Error is set or Cancelled is true, and a null Cancelled counts as not cancelled. So a FAILED
 * result with no error still reports success.
 */
using System;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Result of ads from advertisement provider
    /// </summary>
    public class AdsResult
    {
        public AdsShowResult AdsShowResult;
        public Exception Error;

        public bool IsSuccess
        {
            get
            {
                if (Error != null)
                {
                    return false;
                }
                if (Cancelled != null)
                {
                    if (Cancelled.Value)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool? Cancelled { get; set; }

        public bool IsResultShown
        {
            get { return AdsShowResult != AdsShowResult.NONE; }
        }
    }
}
