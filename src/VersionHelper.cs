/*
 * Turns a version string into a System.Version, tolerating text after the last number.
 */
using System;
using UnityEngine;

public static class VersionHelper {

    private const string DEFAULT_VERSION_STRING = "0.0.0";

    public static Version ParseVersion(string versionString)
    {
        // A null versionString throws here, outside the try, and is not given the default.
        int trim = versionString.Length;
        // Scans from just after the last '.' and cuts at the first non-digit. "1.2.3-beta" gives
        // "1.2.3", and "abc" has no dot, so scanning starts at 0 and gives "".
        for (int a = versionString.LastIndexOf('.') + 1; a < versionString.Length; a++)
        {
            if (!char.IsDigit(versionString[a]))
            {
                trim = a;
                break;
            }
        }

        string trimmedString = versionString.Substring(0, trim);
        Version version = null;
        try
        {
            version = new Version(trimmedString);
        }
        catch(Exception e)
        {
            // Any string that Version cannot parse, such as "" or a single number, becomes 0.0.0.
            // The error is logged only in debug builds.
            version = new Version(DEFAULT_VERSION_STRING);
            if(Debug.isDebugBuild)
            {
                Debug.LogError("Version Not Valid " + versionString);
            }
        }
        
        return version;
    }
}
