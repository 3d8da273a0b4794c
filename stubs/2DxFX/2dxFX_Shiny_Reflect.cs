// Stand-in for 2DxFX: the shiny-reflection sprite effect is a plain component keeping its settings.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
    public float AnimationSpeedReduction = 3f;
    public float Intensity = 1f;
}
