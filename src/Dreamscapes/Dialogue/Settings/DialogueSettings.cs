/*
 * Serialized dialogue configuration: a language list, the current language, key/value dialogue
 * variables and per-actor portrait data. The string lookups answer a missing key with a logged
 * warning or an empty string rather than an exception.
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using Fentaza.Dreamscapes;

namespace Dreamscapes.Dialogue.Settings
{
    [System.Serializable]
    public class DialogueSettings
    {
        [Space(20)]
        public List<string> languages;

        [Space(10)]
        public string currentLanguage;

        [Space(10)]
        public List<KeyValueStruct> dialogueVariables;

        [Inspect]
        public ActorDict actorPortraitDictionary;

        /// <summary>
        /// Scans the list in order. The first entry whose key matches wins, so later duplicates are
        /// ignored. No match returns string.Empty. The key must be non-null because Equals is
        /// called on it.
        /// </summary>
        public string GetDialogueVarValue(string key)
        {
            string value = string.Empty;
            for (int i = 0; i < dialogueVariables.Count; i++)
            {
                if (key.Equals(dialogueVariables[i].key))
                {
                    value = dialogueVariables[i].value;
                    break;
                }
            }
            return value;
        }

        private ActorPortraitData GetActorPortraitStruct(string actor)
        {
            ActorPortraitData actorData;
            // On a miss, TryGetValue leaves actorData at its type's default value, and that value
            // is returned after the warning.
            if (!actorPortraitDictionary.TryGetValue(actor, out actorData))
            {
                Debug.LogWarningFormat("Portrait data for actor \"{0}\" not found", actor);
            }
            return actorData;
        }

        public SpineStruct GetActorSpineStruct(string actor)
        {
            var data = GetActorPortraitStruct(actor);
            return data.spineStruct;
        }

        public string GetActorPortrait(string actor, ActorExpression expression)
        {
            var data = GetActorPortraitStruct(actor);
            // A missing expression map and a missing expression both give string.Empty, each with
            // its own warning.
            if (data.expressionDict != null)
            {
                string res = string.Empty;
                if (data.expressionDict.TryGetValue(expression, out res))
                {
                    return res;
                }
                else
                {
                    Debug.LogWarningFormat("Animation name for actor \"{0}\" expression \"{1}\" not found", actor, expression.ToString());
                    return string.Empty;
                }
            }
            else
            {
                Debug.LogWarningFormat("Expression dict for actor \"{0}\" not found", actor);
                return string.Empty;
            }
        }
    }
}
