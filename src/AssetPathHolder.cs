/*
 * Serializable holder of an asset path that can derive a folder name from the path's last segment.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetPathHolder
{
    public string AssetPath;
    [SerializeField]
    private string folderName;

    public string FolderName
    {
        get
        {
            // A folder name that is already set, by the inspector or an earlier call, is kept even
            // if AssetPath changes later.
            if (string.IsNullOrEmpty(folderName))
            {
                if (!string.IsNullOrEmpty(AssetPath))
                {
                    var strs = AssetPath.Split('/');
                    // Takes the last '/' segment: "Assets/Art/Trees" gives "Trees". A trailing
                    // slash gives an empty segment, so the next call computes it again.
                    folderName = strs[strs.Length - 1];
                    return folderName;
                }
            }
            else
            {
                return folderName;
            }

            return string.Empty;
        }
    }
}
