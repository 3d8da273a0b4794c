/*
 * A widget slot that re-raises its button click as OnWidgetButtonClicked and shows an optional
 * timer. The listener is added on enable and removed on disable, so clicks while disabled raise
 * nothing and re-enabling does not stack listeners.
 */
using System;
using UnityCommon;
using UnityEngine;
using UnityEngine.UI;

public class WidgetEventLayoutElementView : PrefabBasedMono, IWidgetLayoutElementView
{
	public event Action OnWidgetButtonClicked;

	public Button buttonWidget;


	public GameObject timerObject;
	public Text textTimer;

	public override void Reset()
	{
	}

	private void OnEnable()
	{
		buttonWidget.onClick.AddListener(HandleWidgetButtonClicked);
	}

	private void OnDisable()
	{
		buttonWidget.onClick.RemoveListener(HandleWidgetButtonClicked);
	}

	private void HandleWidgetButtonClicked()
	{
		if (OnWidgetButtonClicked != null)
		{
			OnWidgetButtonClicked();
		}
	}

	public void SetWidgetViewModelData(WidgetViewModelData data)
	{
		// The timer object is visible only for time-based data. The text itself comes through
		// SetTimerText, which does nothing when no label is assigned.
		timerObject.SetActive(data.timeBased);
	}

	public void SetTimerText(string text)
	{
		if (textTimer != null)
		{
			textTimer.text = text;
		}
	}
}
