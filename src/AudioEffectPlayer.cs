/*
 * Plays and stops one sound effect, the audio item in audioID, through the shared SFX manager. The
 * first play happens in Start if playOnStart is set. Every later enable plays again, whether or
 * not playOnStart is set.
 */
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using Zenject;

public class AudioEffectPlayer : MonoBehaviour {
	//-------------------------------------------------------------------------
	// PRIVATES
	//-------------------------------------------------------------------------

	bool isInit = false;

	//-------------------------------------------------------------------------
	// PUBLICS
	//-------------------------------------------------------------------------

    public AudioCategoryItemData audioID;
    public bool loop = false;
    public bool playOnStart = true;
    public bool onlyPlayOne = true;

	/// <summary>
	/// On the first enable Start hasn't run yet, so isInit is false and nothing plays here.
	/// </summary>
	private void OnEnable() {
		if (isInit) {
			PlayAudio ();
		}
	}
    private void Start() {
		if (!isInit) {
			isInit = true;
		}
		else
			return;
        if (playOnStart)
        {
            PlayAudio();
        }
    }

    public void PlayAudio()
    {
		AudioControlManager.Instance.sfxManager.PlaySFX(audioID.audioItem);
    }

    public void StopAudio()
    {
		AudioControlManager.Instance.sfxManager.StopSFX(audioID.audioItem);
    }
}
