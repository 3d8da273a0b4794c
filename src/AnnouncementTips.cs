/*
 * Shows the tips image using the sprite of the given Image, or hides it when null is passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementTips : BasicTips
{

    [SerializeField]
    Image _tipsImage;


    #region ITips
    public override void SetTipsImage(Image img)
    {
        if (img == null)
        {
            _tipsImage.gameObject.SetActive(false);
            return;
        }

        _tipsImage.gameObject.SetActive(true);
        _tipsImage.sprite = img.sprite;
    } 
    #endregion
}
