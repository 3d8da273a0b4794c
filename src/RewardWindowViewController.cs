using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

/// <summary>
/// The reward window (EnumState.MainMenu_Reward): the title term and the rewards the opener set in
/// BookKeepingRewardData, one element per reward, rebuilt each time the window shows. The rewards are
/// granted by the opener; claiming only closes the window.
/// </summary>
public class RewardWindowViewController : MonoBehaviour
{
  [Inject]
  private DiContainer _container;
  [Inject]
  private BookKeepingRewardData bookKeepingRewardData;
  [Inject]
  private UIEvent uiEvent;

  public Text textTitle;
  public Transform rewardElementParent;
  public GameObject rewardElementPrefab;
  public Button buttonClaim;
  public Button buttonBlocker;

  private UIWindowBehaviour windowBehaviour;

  private void Awake()
  {
    windowBehaviour = GetComponent<UIWindowBehaviour>();
  }

  private void OnEnable()
  {
    buttonClaim.onClick.AddListener(Close);
    buttonBlocker.onClick.AddListener(Close);
    windowBehaviour.OnWindowActive_Evt += Refresh;
  }

  private void OnDisable()
  {
    buttonClaim.onClick.RemoveListener(Close);
    buttonBlocker.onClick.RemoveListener(Close);
    windowBehaviour.OnWindowActive_Evt -= Refresh;
  }

  private void Refresh()
  {
    textTitle.text = LocalizationWrapper.GetTranslation(bookKeepingRewardData.rewardTitle.Value);
    buttonBlocker.gameObject.SetActive(bookKeepingRewardData.rewardBlockerEnabled.Value);

    rewardElementParent.DestroyChildren();
    foreach (IRewardViewData reward in bookKeepingRewardData.rewardViewData)
    {
      _container.InstantiatePrefab(rewardElementPrefab, rewardElementParent).GetComponent<DayCompleteRewardViewController>().SetReward(reward);
    }
  }

  private void Close()
  {
    // The blocker is the default; an opener that turns it off does so for one showing.
    bookKeepingRewardData.rewardBlockerEnabled.Value = true;
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
  }
}
