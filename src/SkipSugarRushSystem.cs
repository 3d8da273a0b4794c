/*
 * Computes the coin payout of a sugar rush when it begins and stores it in the book-keeping data.
 * SkipSugarRush later uses that stored total on a pending win: it stops the bonus bombs, writes
 * the total into both collected-coin values, flags the skip for analytics and calls OnWin.
 * Skipping therefore depends on the calculation having run when the sugar rush began.
 */
using System;
using UnityEngine;

using Zenject;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class SkipSugarRushSystem : IInitializable, IDisposable
{
	[Inject] MatchThreeBoard board;
	[Inject] WinSystem winSystem;
	[Inject] GameRule gameRule;
	[Inject] LevelData levelData;
	[Inject] BonusBombSystem bonusBombSystem;
	[Inject] GameController gameController;
	[Inject] GameConfigGetter gameConfigGetter;
	[Inject] BookKeepingMatchThreeData bookKeepingMatchThreeData;
	[Inject] BookKeepingMatchThreeAnalyticsData bookKeepingMatchThreeAnalyticsData;
	[Inject] MatchThreeSetting matchThreeSetting;
	[Inject] MatchThreeAssets matchThreeAssets;
	[Inject] SugarRushBeginSignal sugarRushBeginSignal;

	private bool sugarRushBegin = false;

	public SkipSugarRushSystem()
	{
	}

	public void Initialize()
	{
		sugarRushBeginSignal.Listen(HandleSugarRushBegin);
	}

	public void Dispose()
	{
		sugarRushBeginSignal.Unlisten(HandleSugarRushBegin);
	}

	public void SkipSugarRush()
	{
		// Does nothing until the bomb despawn or the bomb spawner has started.
		if (!bookKeepingMatchThreeData.despawnBombStarted &&
			!bookKeepingMatchThreeData.bombSpawnerStart)
		{
			return;
		}

		//win
		if (bookKeepingMatchThreeData.Win && gameController.currentGameState != GameState.ON_WIN)
		{
			bonusBombSystem.StopCoroutineBonusBomb();
			bookKeepingMatchThreeData.collectedCoin.Value = bookKeepingMatchThreeData.sugarRushCalculatedCoin;
			bookKeepingMatchThreeData.collectedCoinText.Value = bookKeepingMatchThreeData.sugarRushCalculatedCoin;
			bookKeepingMatchThreeAnalyticsData.isSugarRushSkipped = true;
			winSystem.OnWin();
		}
	}

	private void HandleSugarRushBegin()
	{
		AssignSugarRushCalculatedCoin();
	}

	/// <summary>
	/// Sums the base coin for the level difficulty, the per-bomb coin for undecorated explosives,
	/// and the remaining-moves bonus. That bonus is split into Floor(percentage × bonus) bombs at
	/// the level-two price (data index 2) and the rest at the level-one price (index 0). Example:
	/// bonus 10 at 0.3 gives 3 level-two and 7 level-one bombs.
	/// </summary>
	void AssignSugarRushCalculatedCoin()
	{
		int calculatedCoin = 0;
		if(levelData.IsHardLevel)
		{
			calculatedCoin += (int)gameConfigGetter.GameConfig_Gameplay_GetBaseCoinPerHardLevel().Value;
		}
		else
		{
			calculatedCoin += (int)gameConfigGetter.GameConfig_Gameplay_GetBaseCoinPerNormalLevel().Value;
		}

		board.ExecuteActionOnAllTile((tile)=>
		{
			// Decorated explosives earn nothing, and the cast relies on IsExplosive tiles being
			// ExplosiveTile instances.
			if (tile.IsExplosive && !tile.HasDecoration())
			{
				ExplosiveTile tileTmp = (ExplosiveTile)tile;
				calculatedCoin += (int)gameConfigGetter.GameConfig_Gameplay_GetSugarRushCoinPerBomb(tileTmp.ExplosiveData.explosiveType).Value;
			}
		});

		//Moves Remaining Explosion Coin Calculate
		int explosiveLevelBonus = gameRule.GetExplosiveBonus(); //The total bonus of the each tile bomb.
		float expLvlTwoPct = matchThreeSetting.bonusExplosionLevelTwoPercentage;
		int explosiveBonusWeightLvlTwo = (int)Mathf.Floor(expLvlTwoPct * explosiveLevelBonus);
		int explosiveBonusWeightLvlOne = (explosiveLevelBonus - explosiveBonusWeightLvlTwo);

		var levelTwoCoin = (int)gameConfigGetter.GameConfig_Gameplay_GetSugarRushCoinPerBomb(matchThreeAssets.GetExplosiveDataIndex(2).explosiveType).Value;
		var levelOneCoin = (int)gameConfigGetter.GameConfig_Gameplay_GetSugarRushCoinPerBomb(matchThreeAssets.GetExplosiveDataIndex(0).explosiveType).Value;

		calculatedCoin += (explosiveBonusWeightLvlTwo * levelTwoCoin);
		calculatedCoin += (explosiveBonusWeightLvlOne * levelOneCoin);

		bookKeepingMatchThreeData.sugarRushCalculatedCoin = calculatedCoin;

		Debug.Log("CALCULATED COIN " + bookKeepingMatchThreeData.sugarRushCalculatedCoin);
	}
}
