using Fentaza.Dreamscapes.Audio;
using UnityEngine;

/// <summary>
/// A tile's own sounds, played as tile effects: a clip already playing is not started again, so tiles landing
/// together make one sound.
/// </summary>
public class TileAudioController : MonoBehaviour
{
    public AudioClip dropClip;
    public AudioClip selectClip;
    public AudioClip flipClip;

    public void PlayDropSound()
    {
        AudioControlManager.Instance.sfxManager.PlayTileDecorationEffect(dropClip);
    }

    public void PlaySelectAudio()
    {
        AudioControlManager.Instance.sfxManager.PlayTileDecorationEffect(selectClip);
    }

    public void PlayFlipSound()
    {
        AudioControlManager.Instance.sfxManager.PlayTileDecorationEffect(flipClip);
    }
}
