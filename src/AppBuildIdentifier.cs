/*
 * Holds app version data edited in the Inspector and a build tag whose getter substitutes the
 * "default" tag whenever the stored tag is empty or only whitespace.
 */
using UnityEngine;

[System.Serializable]
public class AppBuildIdentifier
{
    public const string DEFAULT_BUILD_TAG = "default";

    //****** App Data (just for edit) ******//
    [Header("App Version (FOR EDITING ONLY!!!)")]
    public string appVersion;
    public int androidVersionCode;

    //****** Build Data ******//
    [Header("Build Data")]
    [SerializeField]
    private string buildTag = DEFAULT_BUILD_TAG;

    public string BuildTag
    {
        get
        {
            // For example, a tag of "  " trims to empty and reads back as "default"; the setter
            // stores the value unchanged.
            if(string.IsNullOrEmpty(this.buildTag.Trim()))
            {
                return AppBuildIdentifier.DEFAULT_BUILD_TAG;
            }

            return this.buildTag;
        }

        set
        {
            this.buildTag = value;
        }
    }
}
