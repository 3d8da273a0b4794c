using Fentaza.Dreamscapes;
using Zenject;

public class MoveLimitRule : GameRule
{
	[Inject]
	private LevelData _levelData;
	
	[Inject]
	private GameController _gameController;
	
	[Inject]
	PlayerMoveSignal _playerMoveSignal;

	/// <summary>
	/// Holds the moves remaining, not the level's total.
	/// </summary>
	private float _moveLimit;

	public float moveUsed;

	/// <summary>
	/// Sets and gets the limit used.
	/// </summary>
	/// <value>The limit used.</value>
	public override float limitUsed {
		get {
			return moveUsed;
		}
		set {
			moveUsed = value;
		}
	}

	/// <summary>
	/// Resulting the current progress of moves limit. Fire signal ones setter called.
	/// </summary>
	/// <value>The current progress.</value>
	public override float currentProgress {
		get {
			return _moveLimit;
		}
		set {
			float lastMoveLimit = _moveLimit;
			_moveLimit = value;
			
			_ruleLimitChanged.Fire(_moveLimit, lastMoveLimit);
		}
	}
	
	/// <summary>
	/// Gets the current progress string. plain text of current progress for move limit.
	/// </summary>
	/// <value>The current progress string.</value>
	public override string currentProgressString {
		get {
			return GetCurrentProgressString(_moveLimit);
		}
	}

	public override void Initialize ()
	{
		// Setting through the property fires the limit-changed signal with the starting value.
		currentProgress = _levelData.RuleLimit;
		_playerMoveSignal.Listen (OnPlayerMove);
	}

	public override void Tick ()
	{
		//called Every frame.
	}

	/// <summary>
	/// Check if player lose of the game.
	/// </summary>
	/// <returns><c>true</c>, if lose, <c>false</c> otherwise.</returns>
	public override bool CheckLose()
	{
		return currentProgress <= 0;
	}
	/// <summary>
	/// Raises the player move event (once palyer do a move).
	/// </summary>
	private void OnPlayerMove(bool useTurn) {
		//We want to decrease the moves every after i finished my move.
		if (currentProgress > 0) {
			if (useTurn) {
				currentProgress -= 1;
				limitUsed += 1;
			}
		}
	}

	/// <summary>
	/// Gets the bonus explosive cost for move limit base rule.
	/// </summary>
	/// <value>The bonus explosive cost.</value>
	protected override int bonusExplosiveCost {
		get {
			return 1;
		}
	}

    /// <summary>
    /// Gets the explosive bonus value for move limit base rule.
    /// </summary>
    /// <returns>The explosive bonus.</returns>
    public override int GetExplosiveBonus()
    {
        // With a cost of 1, each remaining move gives one bonus explosive; for example, 7 moves
        // left gives 7.
        return (int) currentProgress / bonusExplosiveCost;	
    }

    public override void DecreaseProgressForBonusExplosive () {
        // Each assignment fires the signal. Going from 1 to 0 sets 0 a second time, which fires
        // the signal twice.
        currentProgress -= bonusExplosiveCost;
        if (currentProgress < bonusExplosiveCost) {
            currentProgress = 0;
        }

    }

    /// <summary>
    /// Gets the current progress string for move limit base rule.
    /// </summary>
    /// <returns>The current progress string.</returns>
    /// <param name="progress">Progress.</param>
	public override string GetCurrentProgressString(float progress)
	{
		return progress.ToString ();
	}
}
