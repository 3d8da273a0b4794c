/*
 * Adds a shorthand test for whether a Slate cutscene is of the PreDecorate type.
 */
using Slate;
using Slate.ActionClips;
using UnityEngine;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public static class SlateCutsceneExtension
    {
        public static bool IsPreCutscene(this Cutscene ctsc)
        {
            return ctsc.cutsceneType == CutsceneType.PreDecorate;
        }
    }
}
