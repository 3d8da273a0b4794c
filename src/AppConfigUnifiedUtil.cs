/*
 * Picks whichever config has the higher ver.configVersion, with each version parsed by
 * System.Version.
 */
using System;

public static class AppConfigUnifiedUtil
{
	public static AppConfigUnified GetNewerAppConfig(AppConfigUnified appConfig_0, AppConfigUnified appConfig_1)
	{
		Version version0 = new Version(appConfig_0.ver.configVersion);
		Version version1 = new Version(appConfig_1.ver.configVersion);

		int comparison = version0.CompareTo(version1);

		// Ties go to appConfig_1. The comparison is per component, so "1.10" beats "1.2", and
		// "1.2.0" beats "1.2".
		if (comparison <= 0)
		{
			return appConfig_1;
		}

		return appConfig_0;
	}
}
