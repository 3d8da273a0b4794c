/*
 * Fires the IAP window opened signal with the configured source, either from the Button on this
 * object or from any caller of TriggerIAPWindowOpen.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class TriggerOpenIAPWindowOnClick : MonoBehaviour
{
    [Inject] IAPWindowOpenedSignal iapWindowOpenedSignal;

    private Button button;

    void Awake()
    {
        button = GetComponent<Button>();
    }

    void Start()
    {
        // With addEventOnStart off no listener is added, so TriggerIAPWindowOpen has to be called
        // some other way.
        if (addEventOnStart && button != null)
        {
            button.onClick.AddListener(TriggerIAPWindowOpen);
        }
    }

    private void OnDestroy()
    {
        if (addEventOnStart && button != null)
        {
            button.onClick.RemoveListener(TriggerIAPWindowOpen);
        }
    }

    public AnalyticsConst.IAPSource iapSource;
    public bool addEventOnStart = true;

    public void TriggerIAPWindowOpen()
    {
        iapWindowOpenedSignal.Fire(iapSource);
    }
}
