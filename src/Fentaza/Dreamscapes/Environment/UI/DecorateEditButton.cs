/*
 * Edit button for one quest. SetupData stores the quest id, a world position and an icon, and a
 * click fires the decorate-edit signal with that id. The click listener is added in OnEnable and
 * removed in OnDisable, so only active buttons respond. Show and Hide toggle the object, and
 * instances come from the nested Zenject factory.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Fentaza.Dreamscapes.Environment.UI
{
    public class DecorateEditButton : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Button button;
        [SerializeField, ReadOnly] public string questId;

        [Inject] private EnvironmentSignal.DecorateEditSignal decorateEditSignal;

        public Button Button
        {
            get
            {
                // Falls back to the first Button found in the children when none is assigned in
                // the inspector.
                if (button == null)
                {
                    button = GetComponentInChildren<Button>();
                }

                return button;
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetupData(string id, Vector3 pos, Sprite sprite)
        {
            SetId(id);
            SetPosition(pos);
            SetIcon(sprite);
        }

        public void SetId(string id)
        {
            questId = id;
        }

        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        public void SetIcon(Sprite sprite)
        {
            // A null sprite leaves the current icon unchanged and only logs a warning. SetupData
            // sets the id first so the warning names the quest.
            if (sprite == null)
            {
                Debug.LogWarning("Fail to assign DecorateEdit icon for quest: " + questId);
                return;
            }

            icon.sprite = sprite;
        }

        void OnEnable()
        {
            Button.onClick.AddListener(HandleButtonClick);
        }

        void OnDisable()
        {
            Button.onClick.RemoveListener(HandleButtonClick);
        }

        void HandleButtonClick()
        {
            // A click made before an id has been set fires nothing.
            if (string.IsNullOrEmpty(questId))
            {
                return;
            }

            decorateEditSignal.Fire(questId);
        }

        public class Factory : Zenject.Factory<DecorateEditButton>
        {
        }
    }
}
