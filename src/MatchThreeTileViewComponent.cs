/*
 * Turns one assigned component on or off in a way that depends on its type; with nothing assigned,
 * it toggles the whole GameObject instead.
 */
using UnityEngine;

public class MatchThreeTileViewComponent : MonoBehaviour, IMatchThreeTileView
{
    public Component component;

    public void SetViewEnabled(bool enabled)
    {
        SetComponentEnabled(component, enabled);
    }

    private void SetComponentEnabled(Component component, bool enabled)
    {
        if (component != null)
        {
            if (component is SpriteRenderer)
            {
                ((SpriteRenderer)component).enabled = enabled;
            }
            else if (component is TrailRenderer)
            {
                // Clearing before disabling keeps old trail points from reappearing when the trail
                // is enabled again.
                if (!enabled)
                {
                    ((TrailRenderer)component).Clear();
                }

                ((TrailRenderer)component).enabled = enabled;
            }
            else if (component is ParticleSystem)
            {
                // Particle systems are played or stopped rather than disabled; component types not
                // listed here are left unchanged.
                if (enabled)
                {
                    ((ParticleSystem)component).Play();
                }
                else
                {
                    ((ParticleSystem)component).Stop();
                }
            }
        }
        else
        {
            gameObject.SetActive(enabled);
        }
    }
}
