/*
 * Fills the challenge progress bar once at Start from the player's level in the current challenge,
 * the challenge's level reward list and the rewards already claimed.
 */
using Zenject;
using Fentaza.Dreamscapes;

public class ProgressEventUIViewController : PrefabBasedMono
{
	[Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;
	[Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
	[Inject] private PeriodicChallengeSystem periodicChallengeSystem;
	public GUIProgressBarWithCheckPoints progressBar;

	public override void Reset()
	{
		// When Reset runs, the bar is looked up by this object path under this transform.
		progressBar = transform.GetComponentByObjectID<GUIProgressBarWithCheckPoints>("ProgressUIEvent/ProgressBarCheckPoint/Progress", true);
	}

	private void Start()
	{
		Init();
	}

	private void Init()
	{
		// Progress is the stored level value minus one; for example, a level value of 4 gives a
		// current progress of 3.
		ProgressCheckPointViewData progressCheckPointData = new ProgressCheckPointViewData(
			currentProgress: playerLevelProgressSystem.GetLevelValue(periodicChallengeSystem.CurrentChallengeID)-1,
			levels: periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData,
			claimedReward: playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(periodicChallengeSystem.CurrentChallengeID).claimRewardList.ToStringList()
		);

		progressBar.SetData(progressCheckPointData);
	}
}
