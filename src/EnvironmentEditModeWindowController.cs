/*
 * Holds the edit-mode window's back button and lets callers show or hide it through
 * SetBackButtonEnabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Fentaza.Dreamscapes;

public class EnvironmentEditModeWindowController : PrefabBasedMono
{
    public Button backButton;

    public override void Reset()
    {

    }

    public void SetBackButtonEnabled(bool enabled)
    {
        backButton.gameObject.SetActive(enabled);
    }
}
