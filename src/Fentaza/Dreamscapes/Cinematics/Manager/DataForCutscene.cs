/*
 * Holds a quest and a task icon in static fields shared across the whole program.
 */
using Dreamscapes.Quest;
using UnityEngine;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{

    public static class DataForCutscene
    {
        public static Quest quest;
        public static Sprite taskIcon;
    }
}
