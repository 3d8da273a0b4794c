/*
 * Button-and-timer view for the daily-deal widget. It turns button clicks into the
 * OnWidgetButtonClicked event and shows text pushed in by its controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WidgetDailyDealLayoutElementView : PrefabBasedMono, IWidgetLayoutElementView
{
    public Button buttonWidget = null;
    public Text textTimer = null;

    public event Action OnWidgetButtonClicked;

    public override void Reset ()
    {

    }

    private void OnEnable ()
    {
        // Removed again in OnDisable so listeners do not pile up across enables.
        buttonWidget.onClick.AddListener (HandleWidgetButtonClicked);
    }

    private void OnDisable ()
    {
        buttonWidget.onClick.RemoveListener (HandleWidgetButtonClicked);
    }

    private void HandleWidgetButtonClicked()
    {
        // With no subscriber a click does nothing.
        if (OnWidgetButtonClicked != null)
        {
            OnWidgetButtonClicked.Invoke ();
        }
    }

    public void SetWidgetViewModelData(WidgetViewModelData data)
    {
        // Do Nothing.
    }

    public void SetTimerText(string text)
    {
        textTimer.text = text;
    }
}
