/*
 * Static entry points that ask for a cutscene to be loaded for a quest id, using either the
 * pre-decorate or the post-decorate cutscene type.
 */
using UnityEngine;
using Fentaza.Dreamscapes.Cinematics.Manager;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public static class DecorateCinematicManager
    {

        public static void CallPreCutscene(string questId)
        {
            SlateCutsceneEvent.Fire_OnLoadCutscene(questId, CutsceneType.PreDecorate);
        }

        public static void CallPostCutscene(string questId)
        {
            SlateCutsceneEvent.Fire_OnLoadCutscene(questId, CutsceneType.PostDecorate);
        }

    }

}
