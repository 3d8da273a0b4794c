/*
 * Thrown by AppConfigValidator when the client is older than the live app version.
 */
using System;

[Serializable]
public class OptionalUpdateVersionException : Exception
{
    public OptionalUpdateVersionException() { }

    public OptionalUpdateVersionException(string message) : base(message) { }

    public OptionalUpdateVersionException(string message, Exception inner) : base(message, inner) { }
}
