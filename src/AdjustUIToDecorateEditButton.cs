/*
 * Lays this UI element over the child Button of the DecorateEditButton whose questId matches, and
 * keeps it fitted there. On enable, it moves far away and waits for the end of the frame. It then
 * searches the scene once per frame until a match is found, unless targetGameObject is already
 * set. After that, Update re-fits it every frame. Fitting briefly uses the button as the parent to
 * copy its rect, then returns to the original parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes.Environment.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdjustUIToDecorateEditButton : MonoBehaviour
{

    protected RectTransform rectTransform;
    protected Transform originParent;
    protected bool objectFound = false;
    public string questId;
    public GameObject targetGameObject;
    public UnityEvent eventOnObjectFirstFound;

    public Vector3 overrideScale = Vector3.one;

    protected RectTransform RectTransform
    {
        get
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            return rectTransform;
        }
    }


    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        originParent = transform.parent;
    }

    private void OnEnable()
    {
        StartCoroutine(CorReadjustPosition());
    }

    private void Update()
    {
        ReadjustPosition();
    }

    private IEnumerator CorReadjustPosition()
    {
        // Moves far away so it is not seen at its old place while no target is known.
        transform.position = new Vector3(10000, 10000, transform.position.z);
        yield return new WaitForEndOfFrame();
        while (targetGameObject == null)
        {

            List<DecorateEditButton> uiElements = FindObjectsOfType<DecorateEditButton>().ToList();
            if (uiElements == null || !uiElements.Exists(ui => ui.questId.Equals(questId)))
            {
                yield return null;
            }
            else
            {
                targetGameObject = uiElements.Find(ui => ui.questId == questId)
                    .GetComponentInChildren<Button>().gameObject;
            }
            
            yield return null;
        }

        ReadjustPosition();
    }

    protected virtual void ReadjustPosition()
    {
        if (targetGameObject != null)
        {
            
            // With full-stretch anchors and zero position and size, the rect covers the button
            // exactly; false discards the old world placement so only these values count.
            RectTransform.SetParent(targetGameObject.transform, false);
            
            RectTransform.anchorMin = Vector2.zero;
            RectTransform.anchorMax = Vector2.one;
            RectTransform.anchoredPosition = Vector2.zero;
            RectTransform.sizeDelta = Vector2.zero;
            
            // Passing true keeps the world placement just computed, so the element stays over the
            // button while living under its original parent.
            RectTransform.SetParent(originParent, true);

            Vector3 newPos = transform.position;
            newPos.z = originParent.transform.position.z;
            transform.position = newPos;

            transform.localScale = overrideScale;
            
            // objectFound makes the event fire once per component, however often the fit repeats.
            if (!objectFound)
            {
                objectFound = true;
                if (eventOnObjectFirstFound != null)
                {
                    eventOnObjectFirstFound.Invoke();
                }
            }
        }
    }

}
