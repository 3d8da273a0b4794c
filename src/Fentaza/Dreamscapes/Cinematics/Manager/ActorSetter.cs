/*
 * On Awake, finds the scene objects tagged MainCamera, Player and Fairy and binds each to the
 * group of the same name in the Cutscene on this object or a parent. It then puts the sibling
 * ConversationCinematic-Window canvas and its dialogue background on the Cutscene sorting layer.
 * This runs once, so the tagged objects and the window hierarchy must already exist when this
 * component wakes.
 */
using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using Vellaro.Extension;
using UnityEngine.Rendering;
using Slate;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public class ActorSetter : MonoBehaviour
    {
        private Cutscene cutscene;
        GameObject player;
        GameObject fairy;
        GameObject camera2D;

        /// <summary>
        /// Each string is both the tag searched for and the cutscene group name, so renaming one
        /// means matching both the tag and the group.
        /// </summary>
        private string CAMERA_ACTOR = "MainCamera";
        private string PLAYER_ACTOR = "Player";
        private string FAIRY_ACTOR = "Fairy";

        private void Awake()
        {
            cutscene = GetComponentInParent<Cutscene>();

            player = GetGameObject(PLAYER_ACTOR);
            camera2D = GetGameObject(CAMERA_ACTOR);
            fairy = GetGameObject(FAIRY_ACTOR);

            SetActor();
            SetSortingLayer();
        }

        private GameObject GetGameObject(string objectTag)
        {
            return GameObject.FindGameObjectWithTag(objectTag);
        }

        private void SetActor()
        {
            cutscene.SetGroupActorOfName(CAMERA_ACTOR, camera2D);
            cutscene.SetGroupActorOfName(PLAYER_ACTOR, player);
            cutscene.SetGroupActorOfName(FAIRY_ACTOR, fairy);
        }

        private void SetSortingLayer()
        {
            // set overall dialogue canvas sorting
            Transform conversationCinematicPrefab = transform.parent.Find("ConversationCinematic-Window");
            // Tweenable and the window itself are dereferenced without checks, so both must exist;
            // only DialogueBackground is optional.
            Transform tweenable = conversationCinematicPrefab.transform.Find("Tweenable");
            Transform dialogueBackground = tweenable.transform.Find("DialogueBackground");
            Canvas overallConversationCanvas = conversationCinematicPrefab.GetComponent<Canvas>();

            overallConversationCanvas.sortingLayerName = "Cutscene";

            if(dialogueBackground != null)
            {
                Canvas dialogueBackgroundCanvas = dialogueBackground.GetOrAddComponent<Canvas>();
                dialogueBackgroundCanvas.overrideSorting = true;
                dialogueBackgroundCanvas.sortingLayerName = "Cutscene";
                // Order -10 on the shared Cutscene layer draws the background behind
                // Cutscene-layer canvases with higher orders.
                dialogueBackgroundCanvas.sortingOrder = -10;
            }
        }
    }
}
