using System.Linq;

/// <summary>
/// The periodic challenge's event widget: it stands for the loaded challenge with its time left (hidden without one),
/// and a tap makes it the current challenge and opens the challenge window.
/// </summary>
public class WidgetPeriodicChallengeLayoutElementViewController : WidgetLayoutElementViewController
{
    [Zenject.Inject]
    private PeriodicChallengeSystem periodicChallengeSystem;

    protected override void OnEnable()
    {
        base.OnEnable();
        PeriodicChallengeActionData challenge = periodicChallengeSystem.periodicChallengeData.Values.FirstOrDefault(x => x.IsDateValid());
        if (challenge == null)
        {
            gameObject.SetActive(false);
            return;
        }
        SetWidgetViewModelData(new WidgetViewModelData(true, challenge.expiryDate.ToUniversalTime())
        {
            ID = challenge.periodicChallengeData.configData.periodicChallengeId
        });
    }

    protected override void WidgetLayoutElementView_OnWidgetButtonClicked()
    {
        if (widgetViewModelData != null)
        {
            periodicChallengeSystem.SetCurrentPeriodicChallengeData(widgetViewModelData.ID);
            _uiEvent.TriggerChangeActiveState(Fentaza.Dreamscapes.UI.EnumButtonBehavior.PushState, Fentaza.Dreamscapes.UI.EnumState.PeriodicChallenge);
        }
    }
}
