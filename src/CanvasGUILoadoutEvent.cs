using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Booster loadout that uses the current periodic challenge id as its state id and shows challenge
/// progress.
/// </summary>
public class CanvasGUILoadoutEvent : CanvasGUILoadoutBooster
{
    // STATIC CONSTRUCT
    // PUBLIC PROPERTIES
    // EXPOSED INSPECTOR FIELDS
    [Inject]
    private PeriodicChallengeSystem periodicChallengeSystem;

    public GUIProgressBarWithCheckPoints progressBarPlayerProgress;

    // PRIVATE AND PROTECTED FIELDS
    // This is an override method
    protected override string StateId
    {
        get
        {
            return periodicChallengeSystem.CurrentChallengeID;
        }
    }

    // PRIVATE AND PROTECTED METHODS

    // UNITY CALLBACKS
    public override void Reset()
    {
    }

    // PUBLIC METHODS
    public override void Open()
    {
        base.Open();

        // Only LoadoutEventData carries checkpoint data. Any other type logs an error and leaves
        // the progress bar unchanged.
        if (loadoutData is LoadoutEventData)
        {
            // Progress bar data set
            LoadoutEventData eventData = (LoadoutEventData)loadoutData;
            progressBarPlayerProgress.SetData(eventData.progressCheckPointData);
        }
        else
        {
            Debug.LogError("[SOLLERIO:Loadout Event] Loadout Data Parameter Type is Not LoadoutEventData");
        }
    }

    // STATIC METHODS
    // PRIVATE AND PROTECTED METHODS
}
