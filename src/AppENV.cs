/// <summary>
/// AuthAppEnv.
/// </summary>
public enum AppENV {
	/// <summary>
	/// CotcAuth treats only PRODUCTION specially; all other values select the same environment.
	/// </summary>
	PRODUCTION, STAGING, SANDBOX, DEVELOPMENT
}
