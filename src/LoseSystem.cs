using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using Fentaza.Dreamscapes.UI;
public class LoseSystem : BaseSystem
{
	[Inject]
	private IGameController _gameController;
	[Inject]
	private UIEvent _uiEvent;
	[Inject]
	private AdviceSystem _adviceSystem;
	[Inject]
	private QuitSystem _quitSystem;
	[Inject]
	private BookKeepingPlayerData bookKeepingPlayerData;
	[Inject]
	private BookKeepingMatchThreeData bookKeepingMatchThreeData;
	[Inject]
	private MatchThreeSignal.EndPlaySignal endPlaySignal;
	[Inject]
	private MatchThreeSignal.PlayOnTriggerSignal playOnTriggerSignal;
	[Inject]
	private LevelData _levelData;

	public LoseSystem()
	{}

	protected override void ExecuteSystem()
	{
		Lose();
	}

	/// <summary>
	/// loseCount rises on every call, before the state change and the play-on check.
	/// </summary>
	public void Lose()
	{
		bookKeepingMatchThreeData.loseCount++;
		_gameController.ChangeGameState(GameState.ON_LOSE);
		OnLose();
	}

	/// <summary>
	/// Play-on is offered first. Only when it is unavailable does the end signal fire, with source
	/// QUIT after a quit surrender and LOSE otherwise.
	/// </summary>
	private void OnLose()
	{
		if(bookKeepingMatchThreeData.CanPlayOn)
		{
			playOnTriggerSignal.Fire();
		}
		else
		{
			if(_quitSystem.quitSurrendered)
			{
				endPlaySignal.Fire(MatchThreeSignal.EndPlaySignal.EndPlaySource.QUIT);
			}
			else
			{
				endPlaySignal.Fire(MatchThreeSignal.EndPlaySignal.EndPlaySource.LOSE);
			}
			OnPlayOnNotAvailable();
		}
	}

	public void SurrenderPlayOn()
	{
		endPlaySignal.Fire(MatchThreeSignal.EndPlaySignal.EndPlaySource.SURRENDER_PLAY_ON);
		OnPlayOnNotAvailable();

	}

	/// <summary>
	/// With retries left, the game shows advice or the loadout. Without them, it plays the
	/// lose-retry music and returns to the scene the level was started from.
	/// </summary>
	public void OnPlayOnNotAvailable()
	{
		bool canPlayAgain = bookKeepingPlayerData.CanPlayAgain;
		if(canPlayAgain)
		{
			OnCanPlayAgain();
		}
		else
		{
			Fentaza.Dreamscapes.Audio.AudioControlManager.Instance.bgmManager.TransitionToLoseRetry();
			_quitSystem.QuitFromMatchThree();
		}
	}

	public void OnCanPlayAgain()
	{
		AdviceSystem.loseTimes++;
		if(_adviceSystem.CheckShowAdvice)
		{
			_adviceSystem.ShowAdviceWindow();
		}
		else
		{
			_uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Generic_Loadout);
			// Closing the loadout without retrying quits to the scene the level was started from.
			CanvasGUILoadoutBooster.onGUIOpened.Invoke(_levelData, null, ()=> {
				_quitSystem.QuitFromMatchThree();
			}, true);
		}
	}
}
