// Stand-in for ClockStone's Audio Toolkit: AudioController plays an audio item by its ID. The item's clip is a blank
// placeholder named after the ID, started on the sound device (SoundLog) like an AudioSource's.
using UnityEngine;
using UnityEngine.StandIn;

public class AudioController : MonoBehaviour
{
    public static void Play(string audioID)
    {
        SoundLog.Record(Resources.Load<AudioClip>(audioID), 0f);
    }
}
