/*
 * Builds one dialogue from JSON. The constructor turns a metadata array into an ordered list of
 * DialogueItem entries that hold actor and expression ids, with empty text. SetLocalization later
 * fills each item's text from the I2 Localization terms listed under Category, matching terms to
 * items by sorted order. AddLocalizedLine separately parses per-language text arrays, replacing
 * {name} placeholders with values from DialogueSettings, into a dictionary keyed by language. The
 * owning system creates instances from metadata first and feeds them text afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dreamscapes.Dialogue.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fentaza.Dreamscapes;
using UnityEngine;

namespace Dreamscapes.Dialogue
{
    public class Dialogue
    {
        public string DialogueGroup { get; set; }
        public string DialogueId { get; set; }
        /// <summary>
        /// This is the I2 term category: for DialogueId "X" it is "Dialogues/X", and
        /// SetLocalization reads every term listed under it.
        /// </summary>
        public string Category { get { return "Dialogues/" + DialogueId; } }
        private string raw { get; set; }
        private Dreamscapes.Dialogue.Settings.DialogueSettings settings;
        private List<DialogueItem> dialogueItems { get; set; }
        private string nextDialogueId { get; set; }

        /// <summary>
        /// Maps a language code to that language's normalized lines, kept in the order of the JSON
        /// array passed to AddLocalizedLine.
        /// </summary>
        private Dictionary<string, List<string>> lineDict;
        /// <summary>
        /// The match is lazy, so "{a} and {b}" yields two placeholders, "{a}" and "{b}", rather
        /// than one match spanning both.
        /// </summary>
        private const string placeholderRegex = "{(.*?)}";
        public Dialogue(string dialogueGroup, string dialogueId, string _raw, string _nextDialogueId, DialogueSettings dialogueSettings, LocalizationLang lang = LocalizationLang.en_US)
        {
            DialogueGroup = dialogueGroup;
            DialogueId = dialogueId;
            raw = _raw;
            nextDialogueId = _nextDialogueId;
            dialogueItems = new List<DialogueItem>();
            lineDict = new Dictionary<string, List<string>>();
            settings = dialogueSettings;

            // Items exist only after this call, and their text stays empty until SetLocalization
            // runs.
            ParseRaw(lang);

        }

        public List<DialogueItem> GetDialogueItem()
        {
            return dialogueItems;
        }

        public string GetNextDialogueId()
        {
            return nextDialogueId;
        }
        public void SetLocalization( LocalizationLang lang)
        {
            List<string> localizedLines = I2.Loc.LocalizationManager.GetTermsList(Category);
            // Terms are paired with items by position: the i-th term in sorted order becomes the
            // text of the i-th item, so term names must sort in the same order as the metadata
            // lines.
            localizedLines = localizedLines.OrderBy(x => x).ToList();

            string[] localizationStr = new string[localizedLines.Count];
            for (int i = 0; i < localizedLines.Count; i++)
            {
                localizationStr[i] = LocalizationWrapper.GetTranslation(localizedLines[i], true);
            }


            if (localizationStr.Length != dialogueItems.Count)
            {
                Debug.LogWarningFormat("{0}: Number of lines in localization: {1} doesn't match dialogueItems: {2}", Category, localizationStr.Length, dialogueItems.Count);
            }
            // Example: with 3 terms and 5 items, items 0–2 get translations and items 3 and 4 get
            // the "Missing Localization" text. When there are more terms than items, the extra
            // terms are ignored.
            for (int i = 0; i < dialogueItems.Count; i++)
            {
                if (i > localizationStr.Length - 1)
                {

                    dialogueItems[i].localizedLine = "Missing Localization " + Category + ", Line " + i;
                }
                else
                {
                    dialogueItems[i].localizedLine = localizationStr[i];
                }
            }
        }

        public void AddLocalizedLine( string dialogueData)
        {
            for (int i = 0; i < settings.languages.Count; i++)
            {
                var localizationLines = new List<String>();
                JArray line = JArray.Parse(dialogueData);
                foreach (var item in line)
                {
                        // Every array element must have a key for each configured language. For an
                        // element without one, the indexer returns null and ToString throws.
                        localizationLines.Add(NormalizeString(item[settings.languages[i]].ToString()));
                }
                // Dictionary.Add throws if the language key is already present, so this method can
                // run only once per dialogue.
                lineDict.Add(settings.languages[i], localizationLines);
            }


        }

        private void ParseRaw( LocalizationLang lang = LocalizationLang.en_US)
        {
            JArray localizedContainer = JArray.Parse(raw);
            if (localizedContainer.Count < 0)
            {
                Debug.LogWarning("There is no readable data");
                return;
            }

            // Each element must carry "actor" and "expression" keys. Items keep the order of the
            // array.
            foreach (var item in localizedContainer)
            {
                var actorId = item["actor"].ToString();
                var expressionId = item["expression"].ToString();
                dialogueItems.Add(new DialogueItem(actorId, expressionId));
            }
        }

        private string NormalizeString(string str)
        {
            var normalized = str;
            // Example: "Hi {hero}", with hero defined as "Knight", becomes "Hi Knight".
            var match = Regex.Matches(normalized, placeholderRegex);
            foreach (Match item in match)
            {
                // Strips the surrounding braces, so "{hero}" becomes "hero".
                var dialogueVariable = item.Value.Substring(1, item.Value.Length - 2);
                var variableValue = settings.GetDialogueVarValue(dialogueVariable);
                if (!string.IsNullOrEmpty(variableValue))
                {
                    // Replace swaps every occurrence, so a placeholder that repeats in the string
                    // is handled in a single pass.
                    normalized = normalized.Replace(item.Value, variableValue);
                }
                else
                {
                    // An undefined or empty variable leaves its braced text in the output
                    // unchanged.
                    Debug.LogWarningFormat("dialogue variable \"{0}\" is not defined in settings", dialogueVariable);
                }
            }

            return normalized;
        }
    }
}
