/*
 * Asset holding one play-on offer's move and time rule extensions and its boosters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes {
	[CreateAssetMenu (menuName="Match 3/Play On Data", fileName="Play On Data", order=8)]
	public class PlayOnData : ScriptableObject {
		public int moveRuleExtend;
		public int timeRuleExtend;

		public List<BoosterData> boosters;
	}
}
