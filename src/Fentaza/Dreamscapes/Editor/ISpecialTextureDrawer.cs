/*
 * Contract for supplying a texture for entity behaviour data under a given board selection type.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes.Editor
{
    public interface ISpecialTextureDrawer
    {
        Texture GetSpecialTexture(EntityBehaviourData ebd, BoardSelectionType boardSelectionType);
    }
}
