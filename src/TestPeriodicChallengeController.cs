/*
 * On Start, reads the current periodic challenge id and fetches the player's progress for it. It
 * then builds a level label and a zero-based level index capped at the challenge's last level.
 */
using Dreamscapes;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class TestPeriodicChallengeController : MonoBehaviour
{
    [Inject] private PeriodicChallengeSystem periodicChallengeSystem;
    [Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
    [Inject] private LevelDataLoader levelDataLoader;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        var challengeId = periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.configData.periodicChallengeId;

        PlayerPeriodicChallengeData playerPeriodicChallengeData = playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(challengeId);
        
        string levelProgressString = string.Format("Level {0}/{1}", 
            playerPeriodicChallengeData.level,
            periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel);

        // Converts the one-based player level to a zero-based index, so level 3 gives 2.
        int levelProgress = (int) playerPeriodicChallengeData.level.Value - 1;

        // in case next level exceeded max level
        if (levelProgress >= periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel)
        {
            // Clamp example: with MaxLevel 10 and player level 12, index 11 becomes 9.
            levelProgress = periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel - 1;
        }
    }
}
