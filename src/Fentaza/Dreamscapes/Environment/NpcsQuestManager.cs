/*
 * Keeps the NPCs shown in the world in line with the quest state. At start a coroutine waits for
 * the quest system to load, then builds the game NPCs from the active quests. A decorate-begin
 * signal swaps the game NPCs, player and fairy for the quest's cinematic NPCs. The finish signal
 * swaps back and rescans the quests. Game and cinematic NPCs come from two separately injected
 * controllers, selected by id.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using AdvancedInspector;
using Dreamscapes.Quest;
using Zenject;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
	public class NpcsQuestManager : IInitializable, IDisposable
	{
		private readonly AsyncProcessor asyncProcessor;
		private readonly DataSettings dataSettings;
		[Inject] private AreasManager areasManager;
		[Inject] private QuestSystem questSystem;
		[Inject(Id = "Game")] NpcsController gameNpcsController;
		[Inject(Id = "Cinematics")] NpcsController cinematicsNpcsController;
		[Inject] PlayerMovementController player;
		[Inject] FairyMovement fairy;
		[Inject] EnvironmentSignal.DecorateStateBeginSignal onStateDecorateBeginSignal;
		[Inject] EnvironmentSignal.DecorateStateFinishSignal onStateDecorateFinishSignal;

		public NpcsQuestManager(AsyncProcessor asyncProcessor, DataSettings dataSettings)
		{
			this.asyncProcessor = asyncProcessor;
			this.dataSettings = dataSettings;
		}

		/// <summary>
		/// The first scan is deferred to CoInitialize because the active quest list is only read
		/// once questSystem reports it is loaded.
		/// </summary>
		public void Initialize()
		{
			asyncProcessor.StartCoroutine(CoInitialize());
			questSystem.onQuestAdded += OnQuestAdded;
			questSystem.onQuestRemoved	+= OnQuestRemoved;
			onStateDecorateBeginSignal.Listen(OnStateDecorateBegin);
			onStateDecorateFinishSignal.Listen(OnStateDecorateFinish);
		}
		public void Dispose()
		{
			questSystem.onQuestAdded -= OnQuestAdded;
			questSystem.onQuestRemoved -= OnQuestRemoved;
			onStateDecorateBeginSignal.Unlisten(OnStateDecorateBegin);
			onStateDecorateFinishSignal.Unlisten(OnStateDecorateFinish);
		}
		void OnStateDecorateBegin(string questId)
		{
			gameNpcsController.ActivateNpcs(false);
			ActivateCinematicsNpcs(questId);
			ActivateGamePlayer(false);
		}
		/// <summary>
		/// The game NPCs are rebuilt by a full scan rather than restored, so quests that changed
		/// during the cinematic are reflected.
		/// </summary>
		void OnStateDecorateFinish(string questId)
		{
			DeactivateCinematicNpcs();
			ScanActiveQuests();
			ActivateGamePlayer(true);
		}
		/// <summary>
		/// Moves the player to the cinematic Amelia's iso position. It does nothing when that NPC
		/// is absent from the cinematic controller.
		/// </summary>
		void RepositionGamePlayer()
		{
			if(!cinematicsNpcsController.HasNpc(GameConstants.NpcId.Amelia))
				return;
			
			Npc amelia = cinematicsNpcsController.GetNpcInstance(GameConstants.NpcId.Amelia);
			player.TeleportTo(amelia.IsoTransform.Position);
		}
		void ActivateGamePlayer(bool isActivate)
		{
			player.gameObject.SetActive(isActivate);
			fairy.gameObject.SetActive(isActivate);
		}

		void ActivateCinematicsNpcs(string questId)
		{
			var questModel = dataSettings.QuestDatabase.GetQuestModel(questId);
			for (int i = 0; i < questModel.CinematicNpcDatas.Count; i++)
			{
				cinematicsNpcsController.SetupNpc(questModel.CinematicNpcDatas[i]);
			}
		}

		void DeactivateCinematicNpcs()
		{
			cinematicsNpcsController.ActivateNpcs(false);
		}

		/// <summary>
		/// Hides every game NPC, then gathers NPC data from the last unlocked area for the NPC ids
		/// named by the active quests. Each id is kept once, taking its first occurrence. Quests
		/// with no ActiveNpcs list are skipped, as are ids the area has no data for.
		/// </summary>
		void ScanActiveQuests()
		{
			Debug.Log("Scan Active Quests");

			gameNpcsController.ActivateNpcs(false);
			var npcDatas = new List<NpcData>();
			var quests = questSystem.GetAllActiveQuests();
			var lastUnlockedArea = areasManager.GetLastUnlockedArea();
			
			for (int i = 0; i < quests.Count; i++)
			{
				var questModel = dataSettings.QuestDatabase.GetQuestModel(quests[i].questId);
				Debug.Log(questModel.QuestId);
				if(questModel.ActiveNpcs == null)
					continue;
				
				for (int j = 0; j < questModel.ActiveNpcs.Length; j++)
				{
					// Enum.Parse is case-sensitive and throws ArgumentException for a name that is
					// not a NpcId member.
					var npcId = (GameConstants.NpcId)Enum.Parse(typeof(GameConstants.NpcId), questModel.ActiveNpcs[j]);
					if(npcDatas.Exists(d => d.Id == npcId))
						continue;
					
					var npcData = lastUnlockedArea.GetNpcData(npcId);
					if(npcData == null)
						continue;
					
					npcDatas.Add(lastUnlockedArea.GetNpcData(npcId));
				}
			}

			for (int i = 0; i < npcDatas.Count; i++)
			{
				// SetupNpc runs only after the whole list is built, so each NPC is set up once
				// even if several quests name it.
				gameNpcsController.SetupNpc(npcDatas[i], true);
			}
		}
		void OnQuestAdded(string questId, global::Dreamscapes.Quest.Quest quest)
		{
		}

		void OnQuestRemoved(string questId)
		{
		}

		IEnumerator CoInitialize()
		{
			while(!questSystem.IsLoaded)
			{
				yield return null;
			}
			ScanActiveQuests();
		}

#region Data
		[Serializable]
		public class NpcData
		{
			[Inspect] public GameConstants.NpcId Id;
			[Group("Initial Position")] public Vector3 InitPosition;
			[Inspect] public Direction Direction;
		}
		[Serializable]
		public class DataSettings
		{
			[SerializeField] private QuestDatabase questDatabase;


			public QuestDatabase QuestDatabase { get { return questDatabase; } }
		}
#endregion
	}
}
