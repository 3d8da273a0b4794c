/*
 * Loads quest definitions from a JSON resource, groups them into per-day dictionaries by the first
 * two dash-separated parts of each id, and tracks which quest ids are active and finished in the
 * saved player quest data. Init resets every collection and calls LoadQuest, which runs the
 * loaders one after another: finished ids first, so that quest loading can leave finished quests
 * out of questDict, then localization, quest definitions, saved active ids, current-day progress
 * and icons. AddQuest activates quests whose prerequisites are all finished, and RemoveQuest
 * finishes one, charges its cost and saves. Listeners learn of both through onQuestAdded and
 * onQuestRemoved.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Dreamscapes.Dialogue.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UniRx;
using UnityEngine;
using Zenject;

namespace Dreamscapes.Quest
{
	public class QuestSystem
	{
		/// <summary>
		/// Raised with the quest id and definition when a quest becomes active, and again for each
		/// saved active quest that is still unfinished during loading.
		/// </summary>
		public event Action<string, global::Dreamscapes.Quest.Quest> onQuestAdded;
		/// <summary>
		/// Raised with the id after a finished quest has been removed and the player data saved.
		/// </summary>
		public event Action<string> onQuestRemoved;

		/// <summary>
		/// Holds the quests not yet finished, keyed by id; RemoveQuest deletes entries, so AddQuest
		/// never activates a finished quest again.
		/// </summary>
		private Dictionary<string, global::Dreamscapes.Quest.Quest> questDict { get; set; }
		private QuestLocalization questLocalization { get; set; }
		private ObscuredStringReactiveCollection ActiveQuest { get; set; }
		private ObscuredStringReactiveCollection finishedQuest;
		/// <summary>
		/// Holds every loaded quest, one dictionary per day group in file order; the list index is
		/// the day index used throughout, and entries are never removed.
		/// </summary>
		private List<Dictionary<string, global::Dreamscapes.Quest.Quest>> allQuests;
		/// <summary>
		/// Holds sprites from the icon resource folder, keyed by asset name.
		/// </summary>
		private Dictionary<string, Sprite> questIconDict;

		public bool IsLoaded { get; private set; }
		/// <summary>
		/// Counts quests finished since the current day group started; an EndDay goal or a change
		/// of day prefix resets it to 0.
		/// </summary>
		public int TotalFinishedQuestsCurrentDay { get; private set; }
		public int CurrentDayIndex { get; private set; }
		public string CurrentDayPrefix { get; private set; }

		public float QuestProgressCurrentDay
		{
			get
			{
				if (allQuests != null)
				{
					if (CurrentDayIndex < allQuests.Count)
					{
						// The denominator is one less than the day's quest count, so with 5
						// quests, 4 finished gives 4 / 4 = 1 and 2 finished gives 0.5.
						float progress = (float)TotalFinishedQuestsCurrentDay / (allQuests[CurrentDayIndex].Count - 1);
						return Mathf.Clamp(progress, 0f, 1f);
					}
					else
					{
						// An index past the last group, as set once every quest is finished, reads
						// as 0.
						return 0f;
					}
				}
				else
				{
					return 0f;
				}
			}
		}

		private const string PATH_LOCAL = "Quest/Quests/Quest";
		private const string PATH_LOCAL_LOCALIZATION = "Quest/Quests/Localization/Quest";
		private const string PATH_LOCAL_ICON = "Quest/Textures";

		[Inject]
		private DialogueSettings _dialogueSettings;
		[Inject]
		private QuestFinishedSignal questFinishedSignal;
		[Inject]
		private PlayerStateData playerStateData;
		[Inject]
		private PlayerQuestData playerQuestData;
		[Inject]
		private PlayerQuestDataMutator playerQuestDataMutator;
		[Inject]
		private BookKeepingQuestData bookKeepingQuestData;
		[Inject]
		private PlayerStateDataMutator playerStateDataMutator;
		[Inject]
		private PlayerDataManager playerDataManager;

		public QuestSystem(DialogueSettings dialogueSettings)
		{
			_dialogueSettings = dialogueSettings;
		}

		/// <summary>
		/// Call this before the other members are used, since it creates the collections and starts
		/// loading; IsLoaded stays false until the load completes.
		/// </summary>
		public void Init(GenericCallback callback)
		{
			questDict = new Dictionary<string, global::Dreamscapes.Quest.Quest>();
			questLocalization = new QuestLocalization();
			finishedQuest = new ObscuredStringReactiveCollection();
			ActiveQuest = new ObscuredStringReactiveCollection();
			allQuests = new List<Dictionary<string, global::Dreamscapes.Quest.Quest>>();
			questIconDict = new Dictionary<string, Sprite>();

			// -1 marks that no day is chosen yet; loadQuestProgressStream sets the real value.
			CurrentDayIndex = -1;
			CurrentDayPrefix = string.Empty;

			LoadQuest(callback);
		}

		/// <summary>
		/// Lists unfinished quests that name newFinishedQuestId as a prerequisite and whose other
		/// prerequisites are already finished, so it can be asked before that id is recorded as
		/// finished. Example: prerequisites [A, B] with A finished and B passed in leave [A], which
		/// is fulfilled, so the quest is listed.
		/// </summary>
		public List<string> GetNextQuests(string newFinishedQuestId)
		{
			List<string> nextQuestsList = new List<string>();

			foreach (KeyValuePair<string, global::Dreamscapes.Quest.Quest> quest in questDict)
			{
				List<string> prereq = new List<string>(quest.Value.Prerequisite);

				if (prereq.Contains(newFinishedQuestId) && !nextQuestsList.Contains(quest.Key))
				{
					prereq.Remove(newFinishedQuestId);

					if (IsPrereqFulfilled(prereq.ToArray()))
					{
						nextQuestsList.Add(quest.Key);
					}
				}
			}

			return nextQuestsList;
		}

		/// <summary>
		/// Activates every unfinished quest whose prerequisites are all finished and that is not
		/// active yet; a quest with no prerequisites qualifies at once.
		/// </summary>
		public void AddQuest(string newFinishedQuestId)
		{
			foreach (KeyValuePair<string, global::Dreamscapes.Quest.Quest> quest in questDict)
			{
				if (IsPrereqFulfilled(quest.Value.Prerequisite) && !ActiveQuest.Contains(quest.Key))
				{
					ActiveQuest.Add(quest.Key);
					// Active ids are written to player data after each addition, before listeners
					// hear of it.
					playerQuestDataMutator.SetActiveQuest(ActiveQuest);

					OnQuestAdded(quest.Key, quest.Value);
				}
			}

			// When the first active quest belongs to a new day prefix, the day index is set to that
			// quest's day group and the per-day count restarts.
			if (ActiveQuest.Count > 0)
			{
				string currentQuestId = ActiveQuest[0];
				string currentDayIndex = GetDayPrefixFromQuestID(currentQuestId);

				if (currentDayIndex != CurrentDayPrefix)
				{
					CurrentDayPrefix = currentDayIndex;
					CurrentDayIndex = GetQuestDayIndex(currentQuestId);
					TotalFinishedQuestsCurrentDay = 0;
				}
			}

			// Saves even when nothing was added.
			playerDataManager.SavePlayerData();
		}

		public void RemoveQuest(global::Dreamscapes.Quest.Quest quest)
		{
			// Charges the quest's cost by adding its negative to the star count.
			playerStateDataMutator.AddStar(-quest.Cost);

			finishedQuest.Add(quest.questId);
			TotalFinishedQuestsCurrentDay++;

			// An EndDay goal closes the day, so the count restarts from 0 right after being
			// raised.
			if (quest.Goal == global::Dreamscapes.Quest.Quest.GoalType.EndDay)
			{
				TotalFinishedQuestsCurrentDay = 0;
			}

			// Once the finished count reaches the total across all day groups, the index moves one
			// past its current value, e.g. from 2 to 3 with three groups, which
			// QuestProgressCurrentDay reads as 0.
			if (finishedQuest.Count >= allQuests.Sum((item) => item.Count))
			{
				CurrentDayIndex++;
			}

			// The signal fires after the quest is recorded as finished but before player data is
			// updated and saved.
			questFinishedSignal.Fire();

			playerQuestDataMutator.SetFinishedQuest(finishedQuest);
			playerQuestDataMutator.SetPreviousQuestId(quest.questId);

			// The definition stays in allQuests, so GetQuest still finds it.
			questDict.Remove(quest.questId);
			ActiveQuest.Remove(quest.questId);
			playerQuestDataMutator.SetActiveQuest(ActiveQuest);

			playerDataManager.SavePlayerData();

			OnQuestRemoved(quest.questId);
		}

		/// <summary>
		/// Looks the id up across allQuests, so finished ids resolve too.
		/// </summary>
		public void RemoveQuest(string questId)
		{
			RemoveQuest(GetQuest(questId));
		}

		public List<Dictionary<string, global::Dreamscapes.Quest.Quest>> GetAllQuests()
		{
			// Returns the internal list itself, so callers see, and can change, the loaded groups.
			return allQuests;
		}

		public ReactiveCollection<ObscuredString> GetActiveQuests()
		{
			return ActiveQuest;
		}

		public List<global::Dreamscapes.Quest.Quest> GetAllActiveQuests()
		{
			ReactiveCollection<ObscuredString> activeQuestsId = GetActiveQuests();
			List<global::Dreamscapes.Quest.Quest> activeQuests = new List<global::Dreamscapes.Quest.Quest>();

			for (int i = 0; i < activeQuestsId.Count; i++)
			{
				// Ids missing from allQuests are left out.
				global::Dreamscapes.Quest.Quest quest = GetQuest(activeQuestsId[i]);
				if (quest != null)
				{
					activeQuests.Add(quest);
				}
			}

			return activeQuests;
		}

		public ObscuredStringReactiveCollection GetFinishedQuests()
		{
			return finishedQuest;
		}

		/// <summary>
		/// Returns the same collection as GetFinishedQuests.
		/// </summary>
		public ObscuredStringReactiveCollection GetFinishedQuestIds()
		{
			return finishedQuest;
		}

		public Sprite GetQuestIcon(global::Dreamscapes.Quest.Quest questInstance)
		{
			Sprite result = null;
			
			// A null quest gives a null sprite.
			if (questInstance != null)
			{
				string iconId = questInstance.QuestIcon;
				global::Dreamscapes.Quest.Quest.GoalType goalType = questInstance.Goal;
				result = GetQuestIcon(iconId, goalType);
			}
			
			return result;
		}

		/// <summary>
		/// Looks the icon up by sprite name and, on a miss, falls back to a default chosen by goal
		/// type; if that default sprite is missing too, the result is null. iconId must not be
		/// null, because a dictionary lookup throws on a null key.
		/// </summary>
		public Sprite GetQuestIcon(string iconId, global::Dreamscapes.Quest.Quest.GoalType goalType = global::Dreamscapes.Quest.Quest.GoalType.None)
		{
			Sprite questIconSprite = null;
			string defaultIconId = string.Empty;

			if (!questIconDict.TryGetValue(iconId, out questIconSprite))
			{
				switch (goalType)
				{
					case global::Dreamscapes.Quest.Quest.GoalType.Decorate:
						defaultIconId = "icon_quest_decorate";
						break;
					case global::Dreamscapes.Quest.Quest.GoalType.Fix:
						defaultIconId = "icon_quest_fix";
						break;
					case global::Dreamscapes.Quest.Quest.GoalType.Dialogue:
						defaultIconId = "Quest_Amelia";
						break;
					case global::Dreamscapes.Quest.Quest.GoalType.EndDay:
						defaultIconId = "icon_quest_newday";
						break;
					// Any goal not listed above, including None, uses the decorate icon.
					default:
						defaultIconId = "icon_quest_decorate";
						break;
				}

				questIconDict.TryGetValue(defaultIconId, out questIconSprite);
			}

			return questIconSprite;
		}

		public void LoadQuest(GenericCallback callback)
		{
			// Each from clause subscribes to the next loader only after the previous one emits, so
			// the loaders run in the order written; the quest loader needs the finished ids, and
			// the progress step needs the day groups and active ids.
			IObservable<Unit> stream =
				from finishedQuests in loadFinishedQuestStream()
				from localization in loadLocalizationStream()
				from dialogues in loadQuestStream()
				from activeQuests in loadActiveQuestStream()
				from questProgress in loadQuestProgressStream()
				from questIcons in LoadQuestIconStream()
				select dialogues;

			// Each loader emits exactly one value, so the success branch runs once and sets
			// IsLoaded before the callback.
			stream.Subscribe(
				result => {
					IsLoaded = true;

					if (callback != null)
					{
						callback(true, null);
					}
				},
				ex => {
					Debug.LogError(ex.Message);
					
					if (callback != null)
					{
						callback(false, ex.Message);
					}
				});
		}

		/// <summary>
		/// Expects a JSON array whose entries have a Keys field and a field for every language code
		/// in the dialogue settings; Add throws on a repeated key.
		/// </summary>
		private void LoadLocalLocalization()
		{
			TextAsset localizationAsset = Resources.Load<TextAsset>(PATH_LOCAL_LOCALIZATION);
			var itemsJson = localizationAsset.text;
			var itemList = JArray.Parse(itemsJson);

			foreach (JToken item in itemList)
			{
				Dictionary<string, string> languagePair = new Dictionary<string, string>();

				foreach (string langCode in _dialogueSettings.languages)
				{
					languagePair.Add(langCode, item[langCode].ToString());
				}

				questLocalization.localizationDict.Add(item["Keys"].ToString(), languagePair);
			}
		}

		/// <summary>
		/// Requires the finished ids to be loaded already. A quest starts a new day group whenever
		/// its prefix differs from the previous entry's, so a day's quests must be contiguous:
		/// prefixes P1, P1, P2 give groups 0 and 1, while P1, P2, P1 give three groups.
		/// </summary>
		private void LoadLocalQuest()
		{
			string previousDayPrefix = string.Empty;
			TextAsset questAsset = Resources.Load<TextAsset>(PATH_LOCAL);
			var itemsJson = questAsset.text;
			var itemList = JArray.Parse(itemsJson);
			int _currentDayIndex = -1;

			foreach (JToken item in itemList)
			{
				global::Dreamscapes.Quest.Quest quest = item.ToObject<global::Dreamscapes.Quest.Quest>();

				// Entries without an id are skipped entirely and go into neither questDict nor
				// allQuests.
				if (string.IsNullOrEmpty(quest.questId))
				{
					continue;
				}
				else
				{
					// Finished quests still go into allQuests for day grouping and lookups, but
					// not into questDict.
					if (!finishedQuest.Contains(quest.questId))
					{
						questDict.Add(quest.questId, quest);
					}

					string dayPrefix = GetDayPrefixFromQuestID(quest.questId);

					if (dayPrefix != previousDayPrefix)
					{
						_currentDayIndex++;
						previousDayPrefix = dayPrefix;
						allQuests.Add(new Dictionary<string, global::Dreamscapes.Quest.Quest>());
					}

					allQuests[_currentDayIndex].Add(quest.questId, quest);
				}
			}
		}

		/// <summary>
		/// Takes the saved collection itself as ActiveQuest, so later changes to the active set
		/// also change the player data's collection, and raises onQuestAdded for each saved id
		/// still unfinished; other ids are passed over without notice.
		/// </summary>
		private void LoadLocalActiveQuest()
		{
			ActiveQuest = playerQuestData.activeQuest;
			global::Dreamscapes.Quest.Quest questInstance;
			string questId;

			foreach (string activeQuestId in ActiveQuest)
			{
				questId = activeQuestId;
				if (questDict.TryGetValue(questId, out questInstance))
				{
					OnQuestAdded(questId, questInstance);
				}
			}
		}

		private void LoadLocalFinishedQuest()
		{
			finishedQuest = playerQuestData.finishedQuest;
		}

		/// <summary>
		/// Runs LoadQuestIcon synchronously on subscription, then emits one Unit and completes; the
		/// other load streams below follow the same pattern around their own loader.
		/// </summary>
		private IObservable<Unit> LoadQuestIconStream()
		{
			return Observable.Create<Unit>
			(
				obs => {
					LoadQuestIcon();
					obs.OnNext(Unit.Default);
					obs.OnCompleted();

					return Disposable.Empty;
				}
			);
		}

		private void LoadQuestIcon()
		{
			// Sprite names become keys, so two sprites with the same name make Add throw.
			Sprite[] icons = Resources.LoadAll<Sprite>(PATH_LOCAL_ICON);

			if (icons != null)
			{
				for (int i = 0; i < icons.Length; i++)
				{
					questIconDict.Add(icons[i].name, icons[i]);
				}
			}
		}

		private IObservable<Unit> loadLocalizationStream()
		{
			return Observable.Create<Unit>
			(
				obs => {
					LoadLocalLocalization();
					obs.OnNext(Unit.Default);
					obs.OnCompleted();

					return Disposable.Empty;
				}
			);
		}

		private IObservable<Unit> loadQuestStream()
		{
			return Observable.Create<Unit>
			(
				obs => {
					LoadLocalQuest();
					obs.OnNext(Unit.Default);
					obs.OnCompleted();

					return Disposable.Empty;
				}
			);
		}

		private IObservable<Unit> loadActiveQuestStream()
		{
			return Observable.Create<Unit>
			(
				obs => {
					LoadLocalActiveQuest();
					obs.OnNext(Unit.Default);
					obs.OnCompleted();

					return Disposable.Empty;
				}
			);
		}

		private IObservable<Unit> loadFinishedQuestStream()
		{
			return Observable.Create<Unit>
			(
				obs => {
					LoadLocalFinishedQuest();
					obs.OnNext(Unit.Default);
					obs.OnCompleted();

					return Disposable.Empty;
				}
			);
		}

		/// <summary>
		/// Works out the current day after loading, choosing one of three cases from the active and
		/// finished counts.
		/// </summary>
		private IObservable<Unit> loadQuestProgressStream()
		{
			return Observable.Create<Unit>
			(
				(obs) => {
					var activeQuests = ActiveQuest;

					if (activeQuests.Count == 0)
					{
						// A fresh player, with nothing active or finished, starts at day group 0.
						if (finishedQuest.Count == 0)
						{
							CurrentDayIndex = 0;
							TotalFinishedQuestsCurrentDay = 0;

							// Needs at least one quest in the data. The quests without prerequisites
							// become the first active ones.
							string questId = allQuests[0].Keys.ElementAt(0);
							CurrentDayPrefix = GetDayPrefixFromQuestID(questId);
							AddQuest(string.Empty);
						}
						else if (finishedQuest.Count >= allQuests.Sum((item) => item.Count))
						{
							CurrentDayIndex = allQuests.Count;
							TotalFinishedQuestsCurrentDay = 0;
						}
						else
						{
							// Some quests remain but none is active; the day values keep their
							// current values.
							Debug.Log("[Quest] Possible new quests exist");
						}
					}
					else
					{
						// The first active quest decides the day, and the count becomes the number
						// of finished ids in that same group, e.g. 3 finished in group 2 and 5
						// elsewhere give 3.
						string questId = activeQuests[0];
						int questDayIndex = GetQuestDayIndex(questId);
						CurrentDayPrefix = GetDayPrefixFromQuestID(questId);
						CurrentDayIndex = questDayIndex;
						var _finishedQuest = finishedQuest.Where((finishedQuestId) => GetQuestDayIndex(finishedQuestId) == CurrentDayIndex);
						TotalFinishedQuestsCurrentDay = _finishedQuest.Count();
					}

					obs.OnNext(Unit.Default);
					obs.OnCompleted();

					return Disposable.Empty;
				}
			);
		}

		#region Helper

		/// <summary>
		/// Returns true for an empty array and false at the first id not yet finished.
		/// </summary>
		private bool IsPrereqFulfilled(string[] requiredQuestIds)
		{
			bool fulfilled = true;

			foreach (string requiredQuestId in requiredQuestIds)
			{
				if (!finishedQuest.Contains(requiredQuestId))
				{
					fulfilled = false;
					break;
				}
			}

			return fulfilled;
		}

		/// <summary>
		/// Reads the second dash-separated part, with every D removed, as an int, e.g. "Q-D3-1"
		/// gives 3; int.Parse throws if anything other than digits remains.
		/// </summary>
		public static int GetDayFromQuestID(string questID)
		{
			var questIDPart = questID.Split('-');
			return int.Parse(questIDPart[1].Replace("D", string.Empty));
		}

		/// <summary>
		/// Joins the first two dash-separated parts without the dash, e.g. "Q-D3-1" gives "QD3"; an
		/// id with fewer than two parts throws.
		/// </summary>
		public static string GetDayPrefixFromQuestID(string questID)
		{
			var questIDPart = questID.Split('-');
			return questIDPart[0] + questIDPart[1];
		}

		#endregion Helper

		#region Event

		/// <summary>
		/// Raises onQuestAdded; with no subscribers it does nothing.
		/// </summary>
		public void OnQuestAdded(string questId, global::Dreamscapes.Quest.Quest quest)
		{
			if (onQuestAdded != null)
			{
				onQuestAdded(questId, quest);
			}
		}

		public void OnQuestRemoved(string questId)
		{
			if (onQuestRemoved != null)
			{
				onQuestRemoved(questId);
			}
		}

		#endregion Event

		#region Public Helper
		/// <summary>
		/// Searches every day group, so finished quests are found too; a miss logs a warning and
		/// returns null.
		/// </summary>
		public Quest GetQuest(string questId)
		{
			Quest quest;

			foreach (Dictionary<string, Quest> questDictByDayIndex in allQuests)
			{
				if (questDictByDayIndex.ContainsKey(questId))
				{
					if (questDictByDayIndex.TryGetValue(questId, out quest))
					{
						return quest;
					}
				}
			}

			Debug.LogWarning("Missing questId in allQuest: " + questId);

			return null;
		}

		/// <summary>
		/// Returns the index of the day group holding the id, or -1 with a warning.
		/// </summary>
		public int GetQuestDayIndex(string questId)
		{
			for (int i = 0; i < allQuests.Count; i++)
			{
				if (allQuests[i].ContainsKey(questId))
				{
					return i;
				}
			}

			Debug.LogWarning("Missing questId in allQuest: " + questId);

			return -1;
		}

		/// <summary>
		/// dayIndex must lie from 0 to allQuests.Count - 1, or the list indexer throws.
		/// </summary>
		public Dictionary<string, global::Dreamscapes.Quest.Quest> GetQuestDictByDayIndex(int dayIndex)
		{
			return allQuests[dayIndex];
		}

		/// <summary>
		/// Compares the star value, truncated to int, with the cost of the cheapest active quest.
		/// With no active quests the minimum stays int.MaxValue, so the result is false for any
		/// smaller star count. Example: 12 stars and costs 5 and 20 give 12 &gt;= 5, which is true.
		/// </summary>
		public bool IsDustEnough()
		{
			int playerDust = (int)playerStateData.star.Value;
			List<global::Dreamscapes.Quest.Quest> availableQuest = GetAllActiveQuests();
			int questDust = int.MaxValue;

			foreach (global::Dreamscapes.Quest.Quest quest in availableQuest)
			{
				if (quest.Cost < questDust)
				{
					questDust = quest.Cost;
				}
			}

			return playerDust >= questDust;
		}

		#endregion
	}
}
