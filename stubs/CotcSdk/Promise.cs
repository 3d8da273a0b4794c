// Stand-in for CotcSdk's promises and errors: Promise<T> (Done/Catch/PostResult), Done, CotcException, ErrorCode.
using System;
using System.Collections.Generic;

namespace CotcSdk
{
    public enum ErrorCode
    {
        NetworkError = 2000,
        ServerError = 2001,
        BadParameters = 2005,
        SocialNetworkError = 2008,
    }

    public class CotcException : Exception
    {
        public CotcException(ErrorCode code, string failureDescription = null, Bundle serverData = null)
            : base(code + (failureDescription != null ? " (" + failureDescription + ")" : ""))
        {
            ErrorCode = code;
            ErrorInformation = failureDescription;
            ServerData = serverData;
        }

        public ErrorCode ErrorCode { get; }
        public string ErrorInformation { get; }
        /// <summary>The server's error body ({"name": ..., "message": ...}), or null when the server was not reached.</summary>
        public Bundle ServerData { get; }
    }

    /// <summary>The answer of calls that return no data.</summary>
    public class Done
    {
        public Done(bool successful, Bundle serverData = null)
        {
            Successful = successful;
            ServerData = serverData;
        }

        public bool Successful { get; }
        public Bundle ServerData { get; }
    }

    /// <summary>A result to come. Handlers added after it settled run at once.</summary>
    public class Promise<T>
    {
        readonly List<Action<T>> m_OnResolved = new List<Action<T>>();
        readonly List<Action<Exception>> m_OnRejected = new List<Action<Exception>>();
        bool m_Settled;
        T m_Value;
        Exception m_Error;

        /// <summary>Handles a failure; the same promise is returned, so Done can follow.</summary>
        public Promise<T> Catch(Action<Exception> onRejected)
        {
            m_OnRejected.Add(onRejected);
            if (m_Settled && m_Error != null) onRejected(m_Error);
            return this;
        }

        public void Done(Action<T> onResolved, Action<Exception> onRejected = null)
        {
            if (onRejected != null) Catch(onRejected);
            if (onResolved == null) return;
            m_OnResolved.Add(onResolved);
            if (m_Settled && m_Error == null) onResolved(m_Value);
        }

        public void PostResult(T value)
        {
            if (m_Settled) return;
            m_Settled = true;
            m_Value = value;
            foreach (var handler in m_OnResolved.ToArray()) handler(value);
        }

        public void PostResult(ErrorCode code, string reason = null) => Reject(new CotcException(code, reason));

        public void Reject(Exception error)
        {
            if (m_Settled) return;
            m_Settled = true;
            m_Error = error;
            if (m_OnRejected.Count == 0) Common.LogWarning("Unhandled promise failure: " + error.Message);
            foreach (var handler in m_OnRejected.ToArray()) handler(error);
        }
    }
}
