/*
 * Plays a clip on the first idle child AudioSource. If every source is busy, nothing plays.
 */
using System;
using UnityEngine;

public class AudioQueuePool : MonoBehaviour {

    AudioSource[] audioSources;

    void Awake(){
        audioSources = GetComponentsInChildren<AudioSource>();
    }

    public void Play(AudioClip audioClip, bool playSameAudio = false) {
        int length = audioSources.Length;

        int i = 0;
        for(; i < length; i++) {
            if(!audioSources[i].isPlaying) {
                audioSources[i].clip = audioClip;
                break;
            } else {
                // Only busy sources before the first idle one are checked. Finding the same clip
                // there cancels the play unless playSameAudio is true.
                if(!playSameAudio && audioSources[i].clip.Equals(audioClip)) {
                    return;
                }
            }
        }

        if(i < length) audioSources[i].Play();
    }
}
