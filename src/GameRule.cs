using Zenject;
using Fentaza.Dreamscapes;

/// <summary>
/// Usefull to determine how the game progresses.
/// </summary>
public abstract class GameRule : IInitializable, ITickable
{
	/// <summary>
	/// Subclasses fire this from the currentProgress setter, passing the new value and the previous
	/// one.
	/// </summary>
	[Inject]
	protected RuleLimitChanged _ruleLimitChanged;

	public float lastProgress;

	/// <summary>
	/// Get and sets the current progress of the game.
	/// Once the setter is called, it will fire the signal for changed progress.
	/// </summary>
	/// <value>The current progress.</value>
	public abstract float currentProgress {
		get;
		set;
	}

	/// <summary>
	/// Gets the current progress string. How the progress will appear on the screen.
	/// </summary>
	/// <value>The current progress string.</value>
	public abstract string currentProgressString {
		get;
	}

	/// <summary>
	/// Gets and sets the limit used.
	/// </summary>
	/// <value>The limit used.</value>
	public abstract float limitUsed {
		// This counts the limit already spent, while currentProgress counts what remains.
		get;
		set;
	}

	/// <summary>
	/// Determine if player lose this game.
	/// </summary>
	public abstract bool CheckLose();

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public abstract void Initialize ();

	/// <summary>
	/// Tick this instance.
	/// </summary>
	public abstract void Tick();

	/// <summary>
	/// The bonus explosive cost.
	/// </summary>
	/// <value>The bonus explosive cost.</value>
	protected abstract int bonusExplosiveCost {
		// Rules divide the remaining progress by this cost to get the number of bonus explosives.
		get;
	}

    /// <summary>
    /// Gets the explosive bonus.
    /// </summary>
    /// <returns>The explosive bonus.</returns>
    public abstract int GetExplosiveBonus ();

    /// <summary>
    /// Decreases the progress for bonus explosive.
    /// </summary>
    public abstract void DecreaseProgressForBonusExplosive ();

    /// <summary>
    /// Gets the current progress string.
    /// </summary>
    /// <returns>The current progress string.</returns>
    /// <param name="progress">Progress.</param>
	public abstract string GetCurrentProgressString(float progress);
}
