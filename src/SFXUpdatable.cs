/*
 * Cinematic updatable that plays a sound effect once, by raising EnvironmentSFXPlayer.PlayAudio
 * with its audio id. It fires when its group-relative play time falls inside the interval the last
 * frame covered.
 */
using Fentaza.Dreamscapes.Environment.Cinematic;
using UnityEngine;

public class SFXUpdatable : IUpdatable
{
    private float playTime;
    private string audioID;
    private float groupStartTime;
    private bool isPlayed;

    /// <summary>
    /// The group start comes before the play time here, unlike in ParticleUpdatable.
    /// </summary>
    public SFXUpdatable(string audioID, float groupStartTime, float playTime)
    {
        this.audioID = audioID;
        this.groupStartTime = groupStartTime;
        this.playTime = playTime;
    }

    public void Finish()
    {}

    public void Update(float currentTime, float previousTime)
    {
        if (! this.isPlayed)
        {
            currentTime -= groupStartTime;
            previousTime -= groupStartTime;

            // With group start 1 and playTime 0.5, global frames at 1.4 then 1.6 become 0.4 and
            // 0.6, so the sound fires on the second; a playTime already behind previousTime never
            // fires.
            if (playTime <= currentTime && playTime >= previousTime)
            {
                EnvironmentSFXPlayer.PlayAudio(audioID);
                this.isPlayed = true;
            }
        }
    }
}
