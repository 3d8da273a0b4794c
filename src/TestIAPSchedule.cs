/*
 * Displays an IAP schedule offer. When schedule data is set, the encounter is reported to the IAP
 * mutator and the active panel replaces the inactive one; with null data the inactive panel shows
 * instead. Each frame, the remaining time is written to the text while data is set.
 */
using Dreamscapes.Quest;
using Dreamscapes.UI;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class TestIAPSchedule : MonoBehaviour
{

    public GameObject activeIAP, inActiveIAP;

    public Text textBundleId;
    public Text textRemainingTime;
    public Image imageIAPOffer;

    [Inject]
    private PlayerDataManager playerDataManager;
    [Inject]
    private BookKeepingLoadData bookKeepingLoadData;
    [Inject]
    private PlayerIAPDataMutator playerIAPDataMutator;

    private IAPScheduleData iapScheduleData;

    // Use this for initialization
    void Start () {
        InitIAPSchedule();
	}
	
	// Update is called once per frame
	void Update () {
        RefreshTime();
    }

    private void InitIAPSchedule()
    {
        
    }

    private void SetIAPSchedule(IAPScheduleData iapScheduleData)
    {
        this.iapScheduleData = iapScheduleData;

        if (this.iapScheduleData != null)
        {
            playerIAPDataMutator.IAPLevelSchedule_EncounterIAP(this.iapScheduleData);

            activeIAP.SetActive(true);
            inActiveIAP.SetActive(false);
        }
        else
        {
            activeIAP.SetActive(false);
            inActiveIAP.SetActive(true);
        }     
    }


    private void RefreshTime()
    {
        if(iapScheduleData != null)
        {
            // The remaining span is fetched from the mutator again every frame and formatted by
            // DateTimeUtility.
            textRemainingTime.text = DateTimeUtility.ToTimeString(playerIAPDataMutator.IAPLevelSchedule_GetRemainingTimeSpan(iapScheduleData));
        }
    }
}
