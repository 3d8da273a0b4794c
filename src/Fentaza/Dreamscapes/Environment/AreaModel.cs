/*
 * Asset that lists areas, each paired with the GameObjects given as its add-ons. It can be created
 * from the editor's asset menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentaza.Dreamscapes;
using System;
using Fentaza.Dreamscapes.Environment;

namespace Fentaza.Dreamscapes.Environment
{
	[CreateAssetMenu(fileName = "AreaModel", menuName = "Dreamscapes/Environment/Data/Area Model")]
	public class AreaModel : ScriptableObject
	{
		public List<AreaData> AreaDatas;
		[Serializable]
		public struct AreaData
		{
			public Area Area;
			public List<GameObject> Addons;
		}
	}
}
