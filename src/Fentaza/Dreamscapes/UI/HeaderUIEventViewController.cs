/*
 * Drives the header bar shown during a periodic challenge: a life bar or regen countdown, the coin
 * count and the challenge's remaining time. Start sizes the life bar, then subscribes to the
 * current challenge's life and regen text and to the player's coins, collecting every subscription
 * in one CompositeDisposable that OnDestroy disposes. Each life change runs UpdateView, which
 * re-reads all values instead of using the pushed one. A state-change signal toggles the
 * CanvasGroup's interactivity, and a micro coroutine rewrites the event countdown every frame
 * until time runs out, the challenge data disappears or the object is destroyed.
 */
using System.Collections;
using UniRx;
using UnityCommon;
using UnityEngine;
using UnityEngine.UI;
using UnityExtension;
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
	public class HeaderUIEventViewController : PrefabBasedMono
	{
		[Header("Life Countdown")]
		public Text labelLifeCountdown;
		public GameObject lifeTimerContainer;

		[Header("Life")]
		public GameObject lifeBarContainer;
		public LifeBarViewController lifeBarViewController;
		public Button buttonLife;

		[Header("Coin")]
		public Text labelCoin;

		[Header("Event Time")]
		public Text labelEventCountdown;

		private CompositeDisposable disposables;

		[Inject] private LifeSystem _lifeSystem;
		[Inject] private PlayerStateData playerStateData;
		[Inject] private PeriodicChallengeSystem periodicChallengeSystem;
		[Inject] private ChangeStateSignal changeStateSignal;
		private CanvasGroup canvasGroup;
		/// <summary>
		/// The first access looks up a CanvasGroup on this object or its children and caches it;
		/// OnChangeState and SetCanvasGroupInteractable both go through this property.
		/// </summary>
		public CanvasGroup CanvasGroup
		{
			get
			{
				if(canvasGroup == null)
				{
					canvasGroup = GetComponentInChildren<CanvasGroup>();
				}
				return canvasGroup;
			}
		}

		public override void Reset()
		{
		}

		private void Awake()
		{
			disposables = new CompositeDisposable();
		}

		/// <summary>
		/// SetMaxLife has to run before the life subscription, because
		/// LifeBarViewController.SetLife only fills slots that SetMaxLife has already built.
		/// </summary>
		private void Start()
		{
			//Life
			lifeBarViewController.SetMaxLife(_lifeSystem.LifeAmountMax(periodicChallengeSystem.CurrentChallengeID));
			// The pushed life value is ignored. UpdateView re-reads life, the bar-or-timer toggle,
			// coins and the regen button for the current challenge.
			_lifeSystem.CurrentLife(periodicChallengeSystem.CurrentChallengeID).Subscribe(lifeValue => 
			{
				UpdateView();
			})
			.AddTo(disposables);

			_lifeSystem.TimeUntilRegenString(periodicChallengeSystem.CurrentChallengeID).SubscribeToText(labelLifeCountdown).AddTo(disposables);

			//Coin
			playerStateData.coin.SubscribeToText(labelCoin).AddTo(disposables);

			// Runs once more after everything is wired, so the bar-or-timer toggle and the life
			// button match the current values at startup.
			UpdateView();

			// This listener is registered here and removed in OnDestroy.
			changeStateSignal.Listen(OnChangeState);

			StartEventTimer();
		}

		private void OnChangeState(EnumButtonBehavior enumButton, EnumState enumState){
			// The header stays interactable in every state except Lives; the button behaviour
			// argument is not used.
			CanvasGroup.interactable = enumState!=EnumState.Lives;
		}

		private void OnDestroy()
		{
			// The flag is set first so the event-timer loop, which checks it every frame, breaks
			// on its next step.
			objectDestroyed = true;
			changeStateSignal.Unlisten(OnChangeState);
			disposables.Dispose();
		}

		private void UpdateView()
		{
			labelLifeCountdown.text = _lifeSystem.TimeUntilRegenString(periodicChallengeSystem.CurrentChallengeID).Value;
			lifeBarViewController.SetLife(_lifeSystem.CurrentLife(periodicChallengeSystem.CurrentChallengeID).Value);

			// Only one of the two containers is ever active: the life bar when no countdown is
			// running, the timer otherwise.
			bool isCountDown = _lifeSystem.IsCountDown(periodicChallengeSystem.CurrentChallengeID);
			lifeBarContainer.SetActive(!isCountDown);
			lifeTimerContainer.SetActive(isCountDown);

			labelCoin.text = playerStateData.coin.Value.ToString();

			buttonLife.interactable = _lifeSystem.IsValidToRegen(periodicChallengeSystem.CurrentChallengeID);
		}

		public void SetCanvasGroupInteractable(bool interactable)
		{
			CanvasGroup.interactable = interactable;
		}

		#region EVENT-TIMER
		private IEnumerator coroutineEventTimer;
		private bool objectDestroyed;

		/// <summary>
		/// Any running timer is stopped first, so only one refresh loop writes the label.
		/// </summary>
		private void StartEventTimer()
		{
			StopEventTimer();

			coroutineEventTimer = Coroutine_RefreshEventTimer();
			coroutineEventTimer.StartUpdateMicroCoroutine();
		}

		private void StopEventTimer()
		{
			if (coroutineEventTimer != null)
			{
				StopCoroutine(coroutineEventTimer);
				coroutineEventTimer = null;
			}
		}

		private void RefreshEventTimer(System.TimeSpan timeSpanRemaining)
		{
			if (labelEventCountdown != null)
			{
				labelEventCountdown.text = timeSpanRemaining.ToTimeString();
			}
		}

		/// <summary>
		/// The remaining time is read once to decide whether to loop at all. For example, with zero
		/// or a negative span left, the label is never written and keeps its old text. Otherwise
		/// each frame re-reads the span, writes it and yields, and the last text written is the
		/// first non-positive span.
		/// </summary>
		private IEnumerator Coroutine_RefreshEventTimer()
		{
			if (periodicChallengeSystem.CurrentPeriodicChallengeData != null)
			{
				var remainingTimeSpan = periodicChallengeSystem.CurrentPeriodicChallengeData.GetRemaningTime();
				while (remainingTimeSpan.TotalSeconds > 0.0f)
				{
					if (objectDestroyed)
					{
						break;
					}

					if (periodicChallengeSystem.CurrentPeriodicChallengeData != null)
					{
						remainingTimeSpan = periodicChallengeSystem.CurrentPeriodicChallengeData.GetRemaningTime();
						RefreshEventTimer(remainingTimeSpan);
					}
					else
					{
						break;
					}

					yield return null;
				}
			}

			coroutineEventTimer = null;
		}
		#endregion
	}
}
