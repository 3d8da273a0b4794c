/*
 * Serializable per-challenge player progress: id, level, remaining life, the time life last
 * changed, and claimed reward keys. All of these sit in obscured reactive wrappers, so changes can
 * be observed. The container holds one entry per challenge, and its list starts empty rather than
 * null.
 */
using System.Runtime.Serialization;
using UniRx;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

namespace Fentaza.Dreamscapes
{
	[System.Serializable]
	[DataContract]
	public class PlayerPeriodicChallengeData
	{
		public const string PERIODIC_CHALLENGE_KEY = "PeriodicChallengeData";

		public const string PERIODIC_CHALLENGE_LEVEL_KEY = "PeriodicChallengeLevel";
		public const string PERIODIC_CHALLENGE_LIFE_KEY = "PeriodicChallengeLife";
		public const string PERIODIC_CHALLENGE_LIFE_LAST_ADDED_KEY = "PeriodicChallengeLifeLastAdded";
		public const string PERIODIC_CHALLENGE_CLAIM_REWARD_KEY = "PeriodicChallengeClaimReward";

		[DataMember] public ObscuredStringReactiveProperty challengeID = new ObscuredStringReactiveProperty();
		[DataMember] public ObscuredIntReactiveProperty level = new ObscuredIntReactiveProperty();
		[DataMember] public ObscuredIntReactiveProperty life = new ObscuredIntReactiveProperty();
		[DataMember] public ObscuredDoubleReactiveProperty lifeLastChanged = new ObscuredDoubleReactiveProperty();
		[DataMember] public ObscuredStringReactiveCollection claimRewardList = new ObscuredStringReactiveCollection();

		public PlayerPeriodicChallengeData() {}

		/// <summary>
		/// Sets only the id. Level and life keep their defaults until
		/// PlayerPeriodicChallengeDataMutator sets them to 1 and to the configured try count.
		/// </summary>
		public PlayerPeriodicChallengeData(string id)
		{
			challengeID = new ObscuredStringReactiveProperty(id);
		}
	}

	[System.Serializable]
	[DataContract]
	public class PlayerPeriodicChallengeDataContainer
	{
		[DataMember] public List<PlayerPeriodicChallengeData> playerPeriodicChallengeDataList = new List<PlayerPeriodicChallengeData>();
	}
}
