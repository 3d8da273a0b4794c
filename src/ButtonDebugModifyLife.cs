/*
 * Debug buttons that raise or lower the injected life count by one, kept between zero and the
 * configured life maximum.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class ButtonDebugModifyLife : MonoBehaviour
{
    [Inject] private LifeSystem _lifeSystem;
    [Inject] private GameConfigGetter gameConfigGetter;

    public void IncreaseLife()
    {
        if (_lifeSystem.CurrentLife().Value < (int)gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value)
        {
            _lifeSystem.IncreaseLife(1);
        }
    }

    public void DecreaseLife()
    {
        if (_lifeSystem.CurrentLife().Value > 0)
        {
            _lifeSystem.DecreaseLife(1);
        }
    }
}
