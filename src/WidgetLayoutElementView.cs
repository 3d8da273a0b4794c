/*
 * Renders one main-menu widget from its view-model data by toggling the timer, the reward graphic
 * and one of several offer looks. Clicks are relayed as an event while the widget is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WidgetLayoutElementView : MonoBehaviour, IResetAble, IWidgetLayoutElementView
{
  public event Action OnWidgetButtonClicked;

  public Button buttonWidget;

  public GameObject timerObject;

  public Text textTimer;

  [Header("Widget Reward")]
  public GameObject widgetReward;

  [Header("Widget Special Offer")]
  public GameObject[] widgetSpecialOffer;

  public void Reset()
  {
  }

  void OnEnable()
  {
    buttonWidget.onClick.AddListener(HandleWidgetButtonClicked);
  }

  void OnDisable()
  {
    buttonWidget.onClick.RemoveListener(HandleWidgetButtonClicked);
  }

  void HandleWidgetButtonClicked()
  {
    if (OnWidgetButtonClicked != null)
    {
      OnWidgetButtonClicked();
    }
  }

  public void SetWidgetViewModelData(WidgetViewModelData data)
  {
    // Only the timer object's visibility is set here; the controller writes the text through
    // SetTimerText.
    timerObject.SetActive(data.timeBased);

    widgetReward.SetActive(data.widgetType == WidgetType.REWARD);

    var isLocalOrOnline = data.widgetType == WidgetType.SPECIAL_OFFER || data.widgetType == WidgetType.LOCAL_OFFER;

    // All offer objects are switched together first; for offers, the branch below then leaves at
    // most one of them active.
    for (int i = 0; i < widgetSpecialOffer.Length; i++)
    {
      widgetSpecialOffer[i].SetActive(isLocalOrOnline);
    }

    if (isLocalOrOnline)
    {
      var widgetVariant = 0;

      // The two casts match different types, and any other data keeps variant 0.
      var specialData = data as SpecialOfferWidgetViewModelData;
      if (specialData != null)
      {
        widgetVariant = specialData.widgetVariant;
      }

      var localData = data as LocalOfferWidgetViewModelData;
      if (localData != null)
      {
        widgetVariant = localData.widgetVariant;
      }

      // Any variant at or past the last index shows the last object. For example, with 4 objects,
      // variants 3, 7 and 10 all show index 3. Variant 1 shows index 1, and a negative variant
      // matches no index, so it shows none.
      if (widgetVariant >= widgetSpecialOffer.Length - 1)
      {
        //hax for adding new variant without editing much the code
        //this means forced to always set last variant object as the new 
        //need to set back to false the new added object if new added 

        for (int i = 0; i < widgetSpecialOffer.Length - 1; i++)
        {
          widgetSpecialOffer[i].SetActive(false);
        }
        widgetSpecialOffer[widgetSpecialOffer.Length - 1].SetActive(true);
      }
      else
      {
        for (int i = 0; i < widgetSpecialOffer.Length; i++)
        {
          bool state = widgetVariant == i;
          widgetSpecialOffer[i].SetActive(state);
        }
      }

    }


  }

  public void SetTimerText(string text)
  {
    // The label is optional, and a view without one ignores the call.
    if (textTimer != null)
    {
      textTimer.text = text;
    }
  }

}
