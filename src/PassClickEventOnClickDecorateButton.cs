/*
 * Forwards clicks on this button to the DecorateEditButton with the same questId, searching the
 * scene anew on each click. Depending on interactableType, it either invokes that object's child
 * Button click or turns its child Toggle on. The listener is added in Start and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes.Environment.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PassClickEventOnClickDecorateButton : MonoBehaviour
{
    public Button buttonPasser;
    public InteractableType interactableType;
    public string questId;

    // Use this for initialization
    void Start()
    {
        if (buttonPasser == null)
        {
            buttonPasser = GetComponent<Button>();
        }

        if (buttonPasser != null)
        {
            buttonPasser.onClick.AddListener(PassClickEvent);
        }
    }

    void OnDestroy()
    {
        if (buttonPasser != null)
        {
            buttonPasser.onClick.RemoveListener(PassClickEvent);
        }
    }

    private void PassClickEvent()
    {
        GameObject targetGameObject;
        List<DecorateEditButton> uiElements = FindObjectsOfType<DecorateEditButton>().ToList();
        DecorateEditButton foundElement = uiElements.Find(ui => ui.questId == questId);
        targetGameObject = foundElement != null ? foundElement.gameObject : null;

        // With no match, or any type besides BUTTON and TOGGLE, the click does nothing.
        if (targetGameObject != null)
        {
            if (interactableType == InteractableType.BUTTON)
            {
                targetGameObject.GetComponentInChildren<Button>().onClick.Invoke();
            }
            else if (interactableType == InteractableType.TOGGLE)
            {
                // Setting isOn to true on a toggle that is already on raises no change event.
                targetGameObject.GetComponentInChildren<Toggle>().isOn = true;
            }
        }
    }



}
