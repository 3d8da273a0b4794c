/*
 * Plays sounds round-robin over the child AudioSources, one source per call. When delayBetweenPlay
 * is above zero and the previously used source is still playing, the next one starts after that
 * delay.
 */
using UnityEngine;

public class AudioPool : MonoBehaviour {

    AudioSource[] audioSources;
    private int curr_index = 0;

    public float delayBetweenPlay;

    void Awake(){
        audioSources = GetComponentsInChildren<AudioSource>();
    }

    public void PlaySound(){
        // With three sources and curr_index 0, the previous source is index 2, wrapping to the
        // end.
        int previousSoundIndex = curr_index - 1;
        if(previousSoundIndex < 0) previousSoundIndex = audioSources.Length -1;

        if(delayBetweenPlay > 0 && audioSources[(previousSoundIndex)].isPlaying) {
            audioSources[curr_index].PlayDelayed(delayBetweenPlay);
        }
        else audioSources[curr_index].Play();

        // Advances and wraps: index 2 of 3 goes back to 0.
        curr_index = (curr_index + 1) % audioSources.Length;
    }
}
