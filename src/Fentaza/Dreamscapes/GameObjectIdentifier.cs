/*
 * Attaches a free-form string Id to a GameObject as a serialized field.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    public class GameObjectIdentifier : MonoBehaviour
    {
        public string Id;
    }
}
