/*
 * Two exception types that RemoteConfigValidator throws to report an out-of-date app; PatchSystem
 * catches each one separately to set its flags.
 */
using System;

[Serializable]
public class OlderVersionException : Exception
{
	public OlderVersionException() { }

	public OlderVersionException(string message)
		: base(message) { }

	public OlderVersionException(string message, Exception inner)
		: base(message, inner) { }

}

[Serializable]
public class MandatoryUpdateVersionException : Exception
{
	public MandatoryUpdateVersionException() { }

	public MandatoryUpdateVersionException(string message)
		: base(message) { }

	public MandatoryUpdateVersionException(string message, Exception inner)
		: base(message, inner) { }

}
