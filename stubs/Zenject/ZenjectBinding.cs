// Stand-in for Zenject 5's ZenjectBinding: a component listing components that the SceneContext binds to themselves at scene start.
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        public Component[] Components { get; set; } = new Component[0];

        /// <summary>The id the components are bound with (none when empty).</summary>
        public string Identifier { get; set; } = "";
    }
}
