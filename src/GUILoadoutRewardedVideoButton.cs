using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The loadout's rewarded-ad booster button: shown while the offer is available, and a click
/// selects the offer.
/// </summary>
[RequireComponent(typeof(Button))]
public class GUILoadoutRewardedVideoButton : MonoBehaviour
{
    public GUILoadoutRewardedVideo loadoutRewardedVideo;

    [Inject]
    private Fentaza.Dreamscapes.GlobalSignal.BoosterRewardedAdsSelectedSignal rvSelectedSignal;
    [Inject]
    private Fentaza.Dreamscapes.BookKeepingPlayerData bookKeepingPlayerData;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    /// <summary>
    /// The ad's window closes back to the loadout: the offer taken there hides the button.
    /// </summary>
    private void Start()
    {
        bookKeepingPlayerData.isUsingLoadoutAdsBonus.Subscribe(_ => Refresh()).AddTo(this);
    }

    /// <summary>
    /// Called each time the loadout window opens.
    /// </summary>
    public void Refresh()
    {
        gameObject.SetActive(loadoutRewardedVideo.isAvailable);
    }

    private void HandleClick()
    {
        rvSelectedSignal.Fire();
    }
}
