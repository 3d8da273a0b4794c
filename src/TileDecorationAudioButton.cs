/*
 * Plays preview sounds for a tile decoration through the match audio system. The explosive setting
 * picks the path: 0 allows match sounds, while 1 and 2 play flying and area explosive audio. The
 * obstacle sound plays the clip of each child toggle that is switched on.
 */
using Fentaza.Dreamscapes.Audio;
using UnityEngine;

public class TileDecorationAudioButton : MonoBehaviour
{
    TileDecorationAudioToggle[] tileDecorAudioToggles;

    public MatchPoolAudioControlSystem matchPoolAudio;

    [Range(0, 4)]
    public int matchLevel;

    public AudioMatchType audioMatchType;

    [Range(0, 2)]
    public int explosive;

    void Awake()
    {
        tileDecorAudioToggles = GetComponentsInChildren<TileDecorationAudioToggle>();
    }

    public void PlayMatchSound()
    {
        if (explosive == 0)
        {
            // A normal match plays at once at matchLevel (0 to 4), making an explosive only
            // reserves audio in the pool, and any other match type plays nothing.
            switch (audioMatchType)
            {
                case AudioMatchType.NORMAL_MATCH:
                    matchPoolAudio.normalMatchSoundController.PlayMatchSound(matchLevel);
                    break;

                case AudioMatchType.MAKE_EXPLOSIVE:
                    matchPoolAudio.ReserveMatchAudio(AudioMatchType.MAKE_EXPLOSIVE);
                    break;
            }
        }
    }

    public void PlayExplosive()
    {
        if (explosive == 1)
        {
            matchPoolAudio.PlayExplosiveAudio(ExplosiveType.FLYING);
        }
        else if (explosive == 2)
        {
            matchPoolAudio.PlayExplosiveAudio(ExplosiveType.AREA);
        }
    }

    public void PlayObstaclesAudio()
    {
        for (int i = 0, iEnd = tileDecorAudioToggles.Length; i < iEnd; ++i)
        {
            if (!tileDecorAudioToggles[i].IsToggleOn())
            {
                continue;
            }
            
            AudioClip clip = tileDecorAudioToggles[i].clip;
            AudioControlManager.Instance.sfxManager
                .PlayTileDecorationEffect(clip);
        }
    }
}
