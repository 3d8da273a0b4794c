/*
 * Asset that pairs an expected entity data asset with the icon, sprite and description text shown
 * for it.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes
{
	[CreateAssetMenu(menuName = "Match 3/Tutorial Data/Entity Specific Tutorial Data", fileName = "Entity Specific Tutorial Data", order = 8)]
	public class EntitySpecificTutorialData : ScriptableObject
	{
		public AbstractAssetData expectedEntityData;
		public Sprite tutorialIcon;
		public Sprite tutorialSprite;
		public string tutorialDescription;
	}
}
