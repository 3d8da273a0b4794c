/*
 * Fires the injected click-log signal with the configured page id and source each time the
 * attached Button is clicked, listening only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

using Fentaza.Dreamscapes;

public class ButtonClickLog : MonoBehaviour
{
    [Inject]
    private Fentaza.Dreamscapes.GlobalSignal.ClickLogSignal clickLogSignal;
    private Fentaza.Dreamscapes.ClickLogData clickLogData;

    public Fentaza.Dreamscapes.AnalyticsConst.ClickLogPageId pageId;
    public Fentaza.Dreamscapes.AnalyticsConst.ClickLogSource source;
    public Button button;

    private void Awake()
    {
        // Falls back to a Button on the same object; Awake runs before OnEnable, so the listener
        // hookup sees the resolved button.
        if(button == null)
        {
            button = GetComponent<Button>();
        }
    }

    private void Start()
    {
        clickLogData = new ClickLogData(pageId, source);
    }

    private void OnEnable()
    {
        if(button != null)
        {
            button.onClick.AddListener(HandleButtonOnClicked);
        }
    }

    private void OnDisable()
    {
        if(button != null)
        {
            button.onClick.RemoveListener(HandleButtonOnClicked);
        }
    }

    private void HandleButtonOnClicked()
    {
        // A click before Start finds the data null; otherwise the one reused instance is refreshed
        // so later changes to pageId or source are sent.
        if(clickLogData == null)
        {
            clickLogData = new ClickLogData(pageId, source);
        }
        else
        {
            clickLogData.pageId = pageId;
            clickLogData.source = source;
        }

        clickLogSignal.Fire(clickLogData);
    }
}
