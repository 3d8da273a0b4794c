/*
 * Shows only the NPCs that active quests name. Once the quest system reports it is loaded, every
 * character in CharactersDictionary is hidden, then each NPC key listed by an active quest is
 * shown. The same rescan runs whenever a quest is added.
 */
using Dreamscapes.Quest;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class CharactersManager : MonoBehaviour
    {
        [Inject]
        private QuestSystem questSystem;

        public EnvironmentMap.StringGameObjectDictionary CharactersDictionary;

        #region Unity Function

        void OnEnable()
        {
            questSystem.onQuestAdded += OnQuestAdded;
        }

        void OnDisable()
        {
            questSystem.onQuestAdded -= OnQuestAdded;
        }

        private void Start()
        {
            StartCoroutine(Initialize());
        }

        #endregion

        private IEnumerator Initialize()
        {
            // Polls once per frame, so the scan waits until the quest data is loaded.
            while (!questSystem.IsLoaded)
            {
                yield return null;
            }

            ScanActiveQuests();
        }

        private void ScanActiveQuests()
        {
            // Hiding every character first means characters from quests that are no longer active
            // disappear on a rescan.
            List<GameObject> npcs = CharactersDictionary.Values.ToList();
            for (int i = 0; i < npcs.Count; i++)
            {
                npcs[i].SetActive(false);
            }

            List<global::Dreamscapes.Quest.Quest> quests = questSystem.GetAllActiveQuests();

            for (int i = 0; i < quests.Count; i++)
            {
                ActivateNpcs(quests[i].ActiveNpcs);
            }
        }

        private void ActivateNpcs(string[] activeNpcs)
        {
            for (int i = 0; i < activeNpcs.Length; i++)
            {
                ActivateNpc(activeNpcs[i]);
            }
        }

        private void ActivateNpc(string characterKey)
        {
            // Keys with no entry are skipped. A key named by several quests is simply shown again.
            if (!CharactersDictionary.ContainsKey(characterKey))
            {
                return;
            }

            CharactersDictionary[characterKey].SetActive(true);
        }

        private void OnQuestAdded(string questId, global::Dreamscapes.Quest.Quest quest)
        {
            ScanActiveQuests();
        }
    }
}
