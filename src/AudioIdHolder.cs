/*
 * Serializable wrapper for one audio id string, read by the environment audio clip.
 */
using UnityEngine;

[System.Serializable]
public class AudioIdHolder {

    public string audioId = string.Empty;

}
