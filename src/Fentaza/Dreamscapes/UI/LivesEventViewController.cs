/*
 * Runs the lives panel of a periodic challenge. It shows the regen countdown and lets the player
 * refill all missing lives for coins. OnEnable subscribes to the challenge's regen text and
 * current life, reads the replenish price once and hooks the buy button. OnDisable disposes both
 * subscriptions and unhooks the button, so each enable and disable pair leaves no listeners
 * behind. A purchase either spends coins, refills life and goes to the reward state, or opens the
 * shop when coins fall short.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using Zenject;
using UnityCommon;

namespace Fentaza.Dreamscapes.UI
{
	public class LivesEventViewController : PrefabBasedMono
	{
		public GameObject timeToNextLife;
		public Button buyButton;
		public Text buyPriceText, lifeCountdownLabel;
		public Text textInfo;
		private int buyPrice;

		private IDisposable lifeCountdownDisposable, disposableLife;

		[Inject] private LifeSystem _lifeSystem;
		[Inject] private GameConfigGetter gameConfigGetter;
		[Inject] private RewardSpriteData rewardSpriteData;
		[Inject] private UIEvent _uiEvent;
		[Inject] private PeriodicChallengeSystem periodicChallengeSystem;
		[Inject] private GlobalSignal.IAPWindowOpenedSignal iapWindowOpenedSignal;
		[Inject] private PlayerStateDataMutator playerStateDataMutator;
		[Inject] private BookKeepingRewardData bookKeepingRewardData;
		[Inject] private GlobalSignal.GetRewardSignal rewardSignal;


		public override void Reset()
		{			
		}

		void OnEnable()
		{
			lifeCountdownDisposable = _lifeSystem.TimeUntilRegenString(periodicChallengeSystem.CurrentChallengeID)
				.SubscribeToText(lifeCountdownLabel);

			// This sets the first visibility: the buy button shows only when life is below the
			// maximum. Each life emission afterwards overrides it through OnLifeChanged.
			buyButton.gameObject.SetActive(_lifeSystem.CurrentLife(periodicChallengeSystem.CurrentChallengeID).Value < _lifeSystem.LifeAmountMax(periodicChallengeSystem.CurrentChallengeID));

			// The price is cached here when the panel is enabled, and the click handler charges
			// this cached value.
			buyPrice =  _lifeSystem.ReplenishCost(periodicChallengeSystem.CurrentChallengeID);
			buyPriceText.text = buyPrice.ToString();

			disposableLife = _lifeSystem.CurrentLife(periodicChallengeSystem.CurrentChallengeID).Subscribe(OnLifeChanged);
			buyButton.onClick.AddListener(HandleOnBuyButtonClicked);
		}

		void OnDisable()
		{
			lifeCountdownDisposable.Dispose();
			disposableLife.Dispose();
			buyButton.onClick.RemoveListener(HandleOnBuyButtonClicked);
		}

		void OnLifeChanged(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt obj)
		{
			// The countdown, the buy button and the info text are shown or hidden together,
			// following IsValidToRegen for the current challenge.
			bool isValidToRegen = _lifeSystem.IsValidToRegen(periodicChallengeSystem.CurrentChallengeID);

			timeToNextLife.SetActive(isValidToRegen);
			buyButton.gameObject.SetActive(isValidToRegen);
			textInfo.gameObject.SetActive(isValidToRegen);
		}

		#region BUTTONS
		void HandleOnBuyButtonClicked()
		{
			if (playerStateDataMutator.IsCoinEnough(buyPrice))
			{
				playerStateDataMutator.UseCoin(buyPrice,AnalyticsConst.CoinUsageGoal.REPLENISH_PERIODIC_LIFE);
				// The number of missing lives is bought; for example, a max of 5 with 2 current
				// gives 3, which is shown in the reward view and added.
				int triggerBuyLife = _lifeSystem.LifeAmountMax(periodicChallengeSystem.CurrentChallengeID) - _lifeSystem.CurrentLife(periodicChallengeSystem.CurrentChallengeID).Value;

				// The reward title and view data are filled in before the switch to
				// MainMenu_Reward and before the reward signal fires.
				bookKeepingRewardData.SetRewardTitle("UI-new/modal/notif-IAP-success");
				bookKeepingRewardData.SetRewardViewData(rewardSpriteData.GetRewardViewData(IAPPrizeType.SPECIAL_LIFE, triggerBuyLife));

				_lifeSystem.IncreaseLife(periodicChallengeSystem.CurrentChallengeID,triggerBuyLife);

				_uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.GoToState, UI.EnumState.MainMenu_Reward, new ModalStruct());
				// The tries are saved with the coins paid for them.
				rewardSignal.Fire();
			}
			else
			{
				// With too few coins nothing is charged: the shop is opened and the replenish
				// source is reported through the signal.
				iapWindowOpenedSignal.Fire(AnalyticsConst.IAPSource.REPLENISH_LIFE);
				_uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.GoToState, UI.EnumState.IAP_Shop, new ModalStruct());
			}
		}
		#endregion
	}

}
