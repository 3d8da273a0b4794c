/*
 * Maps a scene DecorationObject to a new DecorationObjectRuntime that carries its GameObject,
 * quest states and ID.
 */
namespace Fentaza.Dreamscapes.Environment
{
    using UnityEngine;

    public class DecorationObjectConverter 
    {
        public static DecorationObjectRuntime ConvertToRuntimeType(DecorationObject decoration)
        {
            DecorationObjectRuntime item = new DecorationObjectRuntime(decoration.gameObject, decoration.QuestStates, decoration.ID);

            return item;
        }
    }
}
