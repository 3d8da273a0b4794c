/*
 * ITips base whose SetTipsImage does nothing unless overridden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicTips : MonoBehaviour, ITips
{
    #region ITips
    public virtual void SetTipsImage(Image img)
    {

    } 
    #endregion
}
