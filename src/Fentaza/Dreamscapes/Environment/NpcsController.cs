/*
 * Creates and tracks NPC instances from a serialized list of prefabs. GetNpcInstance instantiates
 * each id at most once and keeps it in a dictionary, which HasNpc, GetActiveNpcs and ActivateNpcs
 * read. SetupNpc fetches or creates the instance, then sets its active state, facing and isometric
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using UnityEngine;
using static GameConstants;

namespace Fentaza.Dreamscapes.Environment
{
    public class NpcsController
    {
		private readonly DataSettings dataSettings;

		[Serializable]
        public class DataSettings
        {
			[SerializeField] private List<Npc> npcs;

			public List<Npc> Npcs { get => npcs; }
		}

		private readonly Dictionary<NpcId, Npc> npcInstancesDictionary = new Dictionary<NpcId, Npc>();

		public NpcsController(DataSettings dataSettings)
		{
			this.dataSettings = dataSettings;
		}

		public Npc GetNpcPrefab(NpcId id)
		{
			// An unknown id throws; when several prefabs share an id, Find returns the first one
			// in list order.
			if (!dataSettings.Npcs.Exists(n => n.Id == id))
			{
				throw new Exception("No NPC found with id: " + id);
			}

			return dataSettings.Npcs.Find(n => n.Id == id);
		}

		public Npc GetNpcInstance(NpcId id)
		{
			if (npcInstancesDictionary.ContainsKey(id))
			{
				return npcInstancesDictionary[id];
			}

			// Reached only on the first request for this id, so HasNpc returns true from then on.
			var newNpcInstance = GameObject.Instantiate(GetNpcPrefab(id));
			npcInstancesDictionary.Add(id, newNpcInstance);
			return newNpcInstance;
		}

		public bool HasNpc(NpcId id)
        {
			return npcInstancesDictionary.ContainsKey(id);
		}

		public Npc[] GetActiveNpcs()
        {
			// Holds every instance created so far, including ones whose GameObject is inactive.
			return npcInstancesDictionary.Values.ToArray();
        }

		public void SetupNpc(NpcsQuestManager.NpcData npcData, bool isActivate = true)
        {
			SetupNpc(npcData.Id, npcData.InitPosition, npcData.Direction, isActivate);
        }

		public void SetupNpc(NpcId id, Vector3 pos, Direction direction
			, bool isActivate = true)
        {
			var npcInstance = GetNpcInstance(id);
			npcInstance.gameObject.SetActive(isActivate);
			npcInstance.SetDirection(direction);
			// The position arrives in Unity space and is converted to isometric space before it is
			// stored.
			npcInstance.SetIsoTransformPosition(Isometric.UnityToIsoSpace(pos));
        }

		public void ActivateNpcs(bool isActivate)
        {
			var npcs = npcInstancesDictionary.Values.ToList();

			for (int i = 0; i < npcs.Count; ++i)
            {
				npcs[i].gameObject.SetActive(isActivate);
			}
        }
	}

}
