using System.Collections;
using System.Collections.Generic;

/// <summary>
/// I segmented offer data adapter.
/// </summary>
public interface ISegmentedOfferDataAdapter {
	/// <summary>
	/// Gets a value indicating whether this instance has active offer.
	/// </summary>
	/// <value><c>true</c> if this instance has active offer; otherwise, <c>false</c>.</value>
	bool HasActiveOffer { get; }

	/// <summary>
	/// Gets a value indicating whether this instance has online offer.
	/// </summary>
	/// <value><c>true</c> if this instance has online offer; otherwise, <c>false</c>.</value>
	bool HasOnlineOffer { get; }

	/// <summary>
	/// Gets the rejected offers.
	/// </summary>
	/// <value>The rejected offers.</value>
	IEnumerable<string> RejectedOffers { get; }

	/// <summary>
	/// Gets the showed offers.
	/// </summary>
	/// <value>The showed offers.</value>
	IEnumerable<string> ShowedOffers { get; }

	/// <summary>
	/// Gets a value indicating whether this instance can show local offer.
	/// </summary>
	/// <value><c>true</c> if this instance can show local offer; otherwise, <c>false</c>.</value>
	bool CanShowLocalOffer { get; }

	/// <summary>
	/// Gets the player lives.
	/// </summary>
	/// <value>The player lives.</value>
	int PlayerLives { get; }

	/// <summary>
	/// Gets the player coins.
	/// </summary>
	/// <value>The player coins.</value>
	int PlayerCoins { get; }

	/// <summary>
	/// Gets the player level.
	/// </summary>
	/// <value>The player level.</value>
	int PlayerLevel { get; }

	/// <summary>
	/// Gets the player area.
	/// </summary>
	/// <value>The player area.</value>
	int PlayerArea { get; }

	/// <summary>
	/// Gets a value indicating whether this instance has infinite lives.
	/// </summary>
	/// <value><c>true</c> if this instance has infinite lives; otherwise, <c>false</c>.</value>
	bool HasInfiniteLives { get; }

	/// <summary>
	/// Gets the total iap count.
	/// </summary>
	/// <value>The total iap count.</value>
	int TotalIapCount { get; }

	/// <summary>
	/// Gets the total iap transaction.
	/// </summary>
	/// <value>The total iap transaction.</value>
	float TotalIapTransaction { get; }

	/// <summary>
	/// Gets a value indicating whether this instance is magic wand booster unlocked.
	/// </summary>
	/// <value><c>true</c> if this instance is magic wand booster unlocked; otherwise, <c>false</c>.</value>
	bool IsMagicWandBoosterUnlocked { get; }

	/// <summary>
	/// Gets the magic wand booster amount.
	/// </summary>
	/// <value>The magic wand booster amount.</value>
	int MagicWandBoosterAmount { get; }

	/// <summary>
	/// Gets a value indicating whether this instance is rainbow booster unlocked.
	/// </summary>
	/// <value><c>true</c> if this instance is rainbow booster unlocked; otherwise, <c>false</c>.</value>
	bool IsRainbowBoosterUnlocked { get; }

	/// <summary>
	/// Gets the rainbow booster amount.
	/// </summary>
	/// <value>The rainbow booster amount.</value>
	int RainbowBoosterAmount { get; }

	/// <summary>
	/// Gets a value indicating whether this instance is urn scepter booster unlocked.
	/// </summary>
	/// <value><c>true</c> if this instance is urn scepter booster unlocked; otherwise, <c>false</c>.</value>
	bool IsUrnScepterBoosterUnlocked { get; }

	/// <summary>
	/// Gets the urn scepter booster amount.
	/// </summary>
	/// <value>The urn scepter booster amount.</value>
	int UrnScepterBoosterAmount { get; }

	/// <summary>
	/// Gets a value indicating whether this instance is double archer booster unlocked.
	/// </summary>
	/// <value><c>true</c> if this instance is double archer booster unlocked; otherwise, <c>false</c>.</value>
	bool IsDoubleArcherBoosterUnlocked { get; }

	/// <summary>
	/// Gets the double archer booster amount.
	/// </summary>
	/// <value>The double archer booster amount.</value>
	int DoubleArcherBoosterAmount { get; }
}
