/*
 * Fires the tutorial finished signal with YES and the configured analytics tutorial id when the
 * button is clicked.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
public class TriggerFinishTutorialOnClick : MonoBehaviour
{
    [Inject] TutorialFinishedSignal tutorialFinishSignal;

    [AnalyticsTutorialIdList]
    public string tutorialAnalyticsId;
    public Button button;

    void Start()
    {
        // An unassigned button falls back to a Button on the same object; with neither, no
        // listener is added.
        if (button == null)
        {
            button = GetComponent<Button>();
        }

        if (button != null)
        {
            button.onClick.AddListener(TriggerFinishTutorial);
        }
    }

    private void OnDestroy()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(TriggerFinishTutorial);
        }
    }

    void TriggerFinishTutorial()
    {
        tutorialFinishSignal.Fire(tutorialAnalyticsId, AnalyticsConst.TutorialResult.YES);
    }
}
