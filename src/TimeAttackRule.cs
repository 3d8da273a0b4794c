/*
 * Runs a countdown rule. Each tick, if the player has moved and the game is in ON_PLAYER_CHOOSE or
 * ON_ANIMATION, the frame time is taken from the remaining time and added to timeElapsed. Every
 * change of remaining time fires the rule-limit signal with the new and old values.
 */
using UnityEngine;
using Fentaza.Dreamscapes;
using Zenject;

public class TimeAttackRule : GameRule
{
	[InjectOptional]
	private LevelData _levelData;
	
	[Inject]
	private IGameController _gameController;
	
	[Inject]
	private LoseSystem _loseSystem;
    [Inject]
    BookKeepingMatchThreeData bookKeepingMatchThreeData;

    /// <summary>
    /// The time limit. Second.
    /// </summary>
	private float _currentTime;

    /// <summary>
    /// The time elapsed. Second.
    /// </summary>
    public float timeElapsed;

    /// <summary>
    /// Gets and sets the remaining time. Second.
    /// </summary>
	public override float currentProgress {
		get {
			return _currentTime;
		}
		set {
			float lastTimeLimit = _currentTime;
			_currentTime = value;
			
			_ruleLimitChanged.Fire(_currentTime, lastTimeLimit);
		}
	}

	public override string currentProgressString {
		get {
			return GetCurrentProgressString(_currentTime);
		}
	}

	public override float limitUsed {
		get {
			return timeElapsed;
		}
		set {
			timeElapsed = value;
		}
	}

	public override void Initialize ()
	{
		currentProgress = _levelData.RuleLimit;
	}

	public override void Tick()
	{
        if (bookKeepingMatchThreeData.playerAlreadyMove) {
            if (_gameController.currentGameState == GameState.ON_PLAYER_CHOOSE ||
                _gameController.currentGameState == GameState.ON_ANIMATION) {
                if (currentProgress > 0) {
                    float change = Time.deltaTime;

                    // The last step may push the remaining time a little below zero, e.g. 0.01
                    // minus a 0.016 frame. Once it is at or below zero, each tick in
                    // ON_PLAYER_CHOOSE runs the lose system.
                    currentProgress -= change;

                    limitUsed += change;
                } else if (_gameController.currentGameState == GameState.ON_PLAYER_CHOOSE) {
                    _loseSystem.Execute();
                }
            }

        }
	}

	public override bool CheckLose()
	{
		return currentProgress <= 0; 
	}

	protected override int bonusExplosiveCost {
		get {
			return 5;
		}
	}

	public override int GetExplosiveBonus () {
		return (int) Mathf.Floor (currentProgress / bonusExplosiveCost);
	}

    /// <summary>
    /// Example: 12 becomes 7. 8 becomes 3, which is below 5, so it is set to 0 and the signal fires
    /// twice.
    /// </summary>
    public override void DecreaseProgressForBonusExplosive () {
        currentProgress -= bonusExplosiveCost;

        if (currentProgress < bonusExplosiveCost) {
            currentProgress = 0;
        }
    }
	public override string GetCurrentProgressString(float progress)
	{
		// Example: 125.7 seconds gives minutes 2 and seconds 5, shown as "2:05".
		return string.Format ("{0:0}:{1:00}", (int)(progress / 60), (int)(progress % 60));
	}
}
