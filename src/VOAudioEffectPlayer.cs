/*
 * Plays voice-over clips chosen by one variant index shared by every instance. ChangeVariant first
 * tells each subscribed instance which index is being left, so it stops that clip, then stores the
 * new index. It starts nothing itself, so the new clip plays on the next PlayAudio, such as a
 * later re-enable. Instances subscribe in their first Start and unsubscribe in OnDestroy.
 */
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using Zenject;

public class VOAudioEffectPlayer : MonoBehaviour {
	//-------------------------------------------------------------------------
	// PRIVATES
	//-------------------------------------------------------------------------

	bool isInit = false;
	/// <summary>
	/// Static, so one change applies to all instances at once.
	/// </summary>
	static int currentVariant = 0;

	#region PropertyHelperDelegates
	static event System.Action<int> onBeforeVariantChanged;
	static event System.Action<int> onAfterVariantChanged;
	#endregion

	//-------------------------------------------------------------------------
	// PUBLICS
	//-------------------------------------------------------------------------

	public AudioClip[] audioClipVariants;
	public bool loop = false;
    public bool playOnStart = true;
    public bool onlyPlayOne = true;

	/// <summary>
	/// Only re-enables after Start replay the clip; on the first enable isInit is still false.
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
        if (playOnStart) {
            PlayAudio();
		}
		onBeforeVariantChanged += AudioEffectPlayerVariants_OnBeforeVariantChanged;
		onAfterVariantChanged += AudioEffectPlayerVariants_OnAfterVariantChanged;

    }

	private void OnDestroy() {
		onBeforeVariantChanged -= AudioEffectPlayerVariants_OnBeforeVariantChanged;
		onAfterVariantChanged -= AudioEffectPlayerVariants_OnAfterVariantChanged;
	}

	void AudioEffectPlayerVariants_OnBeforeVariantChanged (int newVar) {
		// Receives the old index, not the new one, and an instance with too few clips skips it.
		// For example, with one clip, leaving variant 0 stops it; after switching to 1, PlayAudio
		// finds 1 >= 1 and plays nothing.
		if (newVar >= audioClipVariants.Length) {
			return;
		}
		StopAudio (newVar);
	}

	void AudioEffectPlayerVariants_OnAfterVariantChanged (int newVar) {
	}

    public void PlayAudio() {
		if (currentVariant >= audioClipVariants.Length) {
			return;
		}

        PlayAudio(currentVariant);
    }

    public void PlayAudio(int variant) {
		AudioControlManager.Instance.sfxManager.PlayVOEffect(audioClipVariants[variant], onlyPlayOne, loop);
    }

	// This method must only be called from the next audio effect player
    public void StopAudio() {
		if (currentVariant >= audioClipVariants.Length) {
			return;
		}

        AudioControlManager.Instance.sfxManager.StopAudioClip(audioClipVariants[currentVariant]);
		StopAudio(currentVariant);
    }

	// This method must only be called from this before audio clip changed
	public void StopAudio(int variant) {
		AudioControlManager.Instance.sfxManager.StopAudioClip(audioClipVariants[variant]);
	}

	// This method must only be called by outside of this. Reserved methods for audio order
	public static void ChangeVariant(int newVariant)
	{
		ActionExtensions.SafeInvokeCallback<int>(onBeforeVariantChanged, currentVariant);
		currentVariant = newVariant;
		ActionExtensions.SafeInvokeCallback<int>(onAfterVariantChanged, currentVariant);
	}
}
