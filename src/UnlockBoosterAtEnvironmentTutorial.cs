using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Tutorial;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// Unlocks a loadout booster once the player level reaches the LevelRequirement of the tutorial that
/// introduces it, as UnlockGameObjectAtEnvironmentTutorial shows its object: the booster tutorial then
/// finds its toggle unlocked (ENVIRONMENT_BOOSTER_STRIPE_AREA for the stripe-and-area booster). The shovel (the
/// hammer of the level's HUD) has its own flag, set through SetShovelUnlocked.
/// </summary>
public class UnlockBoosterAtEnvironmentTutorial : MonoBehaviour
{
    [Inject]
    PlayerLevelProgressSystem playerLevelProgressSystem;
    [Inject]
    PlayerBoosterDataMutator playerBoosterDataMutator;

    public EnvironmentTutorialSequenceData environmentTutorial;
    public BoosterData boosterData;

    void Start()
    {
        // At once for a player at or past that level, else when the level gets there.
        playerLevelProgressSystem.GetLevel()
            .Where(level => (int)level >= environmentTutorial.LevelRequirement)
            .Subscribe(_ =>
            {
                if (boosterData.boosterType == BoosterType.SHOVEL)
                {
                    playerBoosterDataMutator.SetShovelUnlocked(true);
                }
                else
                {
                    playerBoosterDataMutator.SetBoosterUnlock(boosterData.boosterType, true);
                }
            })
            .AddTo(this);
    }
}
