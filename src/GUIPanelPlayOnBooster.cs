/*
 * Fills one bonus-booster card with the booster's icon and an amount as text; the out-of-moves
 * dialog passes 1.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GUIPanelPlayOnBooster : MonoBehaviour
{
    public Image boosterIcon;
    public Text textBoosterAmount;
    
    public void SetBooster(BoosterData boosterData, int amount)
    {
        boosterIcon.sprite = boosterData.boosterIcon;
        textBoosterAmount.text = amount.ToString();
    }
}
