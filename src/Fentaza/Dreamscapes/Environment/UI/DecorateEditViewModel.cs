/*
 * Keeps one DecorateEditButton per quest id in a dictionary, each parented under this object. Scan
 * creates hidden buttons for quests that newly qualify, and Show and Hide toggle every stored
 * button. AddOrGetEditButton returns the existing button, or builds one from the quest's database
 * entry. This class has no removal path, so a button stays once it has been created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment.UI
{
    public class DecorateEditViewModel : MonoBehaviour
    {
        [Inject] private DecorationsManager decorationsManager;
        [Inject] private DecorateEditButton.Factory buttonFactory;
        [Inject] private IBaseDatabase<QuestModel, QuestModelStructure> questDatabase;
        
        private readonly Dictionary<string, DecorateEditButton> decorateEditButtonsDictionary = new Dictionary<string, DecorateEditButton>();

        public DecorateEditButton[] DecorateEditButtons
        {
            get
            {
                // Copies the values into a new array on each access. Show and Hide each take one
                // copy before looping.
                return decorateEditButtonsDictionary.Values.ToArray();
            }
        }

        public void Show()
        {
            DecorateEditButton[] buttons = DecorateEditButtons;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Show();
            }
        }

        public void Hide()
        {
            DecorateEditButton[] buttons = DecorateEditButtons;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Hide();
            }
        }

        /// <summary>
        /// New buttons start hidden and existing ones are left as they are, so Show has to follow.
        /// Only quests whose decorations DecorationsManager.CanRedecorate allows get a button.
        /// </summary>
        public void Scan(string[] questIds)
        {
            for (int i = 0; i < questIds.Length; i++)
            {
                string questId = questIds[i];
                // A quest qualifies when at least one of its scene objects has a state for that
                // same quest id that CanRedecorate accepts. For example, an id with no scene
                // objects gets no button, and an id that already has a button is skipped.
                if (!IsExist(questId) && decorationsManager.GetSceneObjectsByQuestId(questId).Any(o => o.QuestStates.Any(s => s.QuestModel.QuestId == questId && decorationsManager.CanRedecorate(s))))
                {
                    var editButton = AddOrGetEditButton(questId);
                    editButton.Hide();
                }
            }
        }

        public DecorateEditButton AddOrGetEditButton(string id)
        {
            if (IsExist(id))
            {
                return decorateEditButtonsDictionary[id];
            }

            var button = InstantiateEditButton(id);
            decorateEditButtonsDictionary.Add(id, button);
            return button;
        }

        private bool IsExist(string id)
        {
            return decorateEditButtonsDictionary.ContainsKey(id);
        }

        private DecorateEditButton InstantiateEditButton(string id)
        {
            QuestModel questModel = questDatabase.GetItemById(id);
            
            if (questModel == null)
            {
                // Throws when the database has no model for the id, which ends a Scan partway
                // through.
                throw new Exception("Quest Model for id: " + id + " when instantiating DecorateEditButton");
            }

            var button = buttonFactory.Create();
            // Local position and scale are reset after parenting. SetupData then moves the button
            // to the quest's world position.
            button.transform.SetParent(transform);
            button.transform.localPosition = Vector3.zero;
            button.transform.localScale = Vector3.one;
            button.name = id;
            button.SetupData(id, questModel.DecorateEditPosition, questModel.DecorateEditIcon);
            return button;
        }
    }
}
