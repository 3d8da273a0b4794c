/*
 * Carries the settings for opening a loadout window: the level goal, a title key, button
 * callbacks, a retry flag and a target scene. The constructor picks the title key from the level's
 * hard flag and sets a default scene. Each With method changes one part and returns the same
 * object, so the calls can be chained.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Fentaza.Dreamscapes
{
	public class LoadoutData
	{
		public const string NORMAL_LEVEL_KEY = "UI-new/loadout/window/title";
		public const string HARD_LEVEL_KEY = "UI-new/loadout/window/title_hard";

		public string titleString;
		public LevelGoalModel levelGoalModel;
		public UnityAction onPlayClicked;
		public UnityAction onCloseClicked;
		public bool retry;
		public string targetScene;
		public bool useDefaultTitle = true;

		/// <summary>
		/// levelGoalModel must not be null, since its isHardLevel flag is read right away to choose
		/// the title key.
		/// </summary>
		public LoadoutData(LevelGoalModel levelGoalModel, bool retry = false)
        {
			this.levelGoalModel = levelGoalModel;
			onPlayClicked = null;
			onCloseClicked = null;
			this.retry = retry;
			useDefaultTitle = true;

            if (levelGoalModel.isHardLevel)
            {
				titleString = HARD_LEVEL_KEY;
            }
            else
            {
				titleString = NORMAL_LEVEL_KEY;
            }

			targetScene = "05-Match-Three";
        }

		/// <summary>
		/// Marks the title as custom by clearing useDefaultTitle, which the constructor otherwise
		/// leaves true.
		/// </summary>
		public LoadoutData WithCustomTitle(string title)
        {
			titleString = title;
			useDefaultTitle = false;
			return this;
        }


		public LoadoutData WithCustomTargetScene(string value)
        {
			targetScene = value;
			return this;
        }

		public LoadoutData WithAction(UnityAction onPlayClicked, UnityAction onCloseClicked)
        {
			this.onPlayClicked = onPlayClicked;
			this.onCloseClicked = onCloseClicked;
			return this;
        }
	}
}
