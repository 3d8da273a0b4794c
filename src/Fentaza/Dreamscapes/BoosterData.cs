/*
 * Asset holding a booster's display name, icon, description and view prefab, its type, and the
 * explosive data it carries. It has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes {
	[CreateAssetMenu (menuName="Match 3/Booster Data", fileName="Booster Data", order=6)]
	public class BoosterData : ScriptableObject {
		public List<ExplosiveData> explosives;

		public string boosterDisplayName;

		public Sprite boosterIcon;

		public BoosterType boosterType;

		public string boosterDescription;

		public GameObject boosterViewPrefab;
	}
}
