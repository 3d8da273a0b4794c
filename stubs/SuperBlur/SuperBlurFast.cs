// Stand-in for SuperBlur: the fast screen blur is a plain component (turning it on or off has no picture to blur).
using UnityEngine;

namespace SuperBlur
{
    public class SuperBlurFast : MonoBehaviour
    {
    }
}
