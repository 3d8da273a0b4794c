/*
 * Loads every dialogue bundled under Resources and serves them by id. Zenject's Initialize creates
 * the dialogue table and subscribes to I2's localize event, so it must run before Init. Init then
 * loads the metadata files first, creating one Dialogue per lineID group with a link to the next
 * group. Only after that does it load the dialogue text files and attach their lines to those
 * existing Dialogues. Language changes, whether through SetLanguage or the I2 event, reapply
 * translations to every loaded Dialogue, and Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;
using Dreamscapes.Dialogue.Settings;
using UnityEngine;
using Fentaza.Dreamscapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CodeBureau;

namespace Dreamscapes.Dialogue
{
    public class DialogueSystem: IInitializable, System.IDisposable
    {
        
        [Inject]
        private DialogueSettings _dialoguesettings;
        /// <summary>
        /// Maps a dialogue id to its Dialogue. Metadata parsing fills it, and every lookup reads
        /// from it.
        /// </summary>
        private Dictionary<string, Dialogue> dialogueDict;
        private const string PATH_METADATA_LOCAL = "Dialogue/Dialogues/Metadata";
        private const string PATH_DIALOGUE_LOCAL = "Dialogue/Dialogues/Localization";
        public const string ID_INITIAL = "A00-D00-00";
        private Dictionary<string, List<string>> localizationKeyDict = new Dictionary<string, List<string>>();
        [Inject] PlayerStateDataMutator playerStateDataMutator;
        
        
        
        public DialogueSystem(DialogueSettings dialogueSettings)
        {

            _dialoguesettings = dialogueSettings;


        }

        
        public LocalizationLang currentLang { get; private set; }
        public void Init(LocalizationLang lang, GenericCallback callback)
        {
            currentLang = lang;
            LoadDialogue(callback);
        }

        public Dialogue GetDialogue(string dialogueId)
        {
            Dialogue d;
            // An unknown id returns null rather than throwing.
            if (!dialogueDict.TryGetValue(dialogueId, out d))
            {
                d = null;

            }
            return d;
        }

        public string GetNextDialogueId(string prefixId, int sectionId)
        {
            // No zero-padding is applied: ("P", 3) gives "P-3". The result is the id of the
            // following group, or empty for the last group in its file.
            string dialogueKey = string.Format("{0}-{1}", prefixId, sectionId.ToString());
            Dialogue d = GetDialogue(dialogueKey);
            return d.GetNextDialogueId();
        }

        public bool IsDialogueExist(string dialogueId) {
            return dialogueDict.ContainsKey(dialogueId);
        }

        public void SetLanguage(LocalizationLang lang)
        {
            currentLang = lang;
            // This only updates text; no dialogues are added or removed.
            foreach (var item in dialogueDict.Values)
            {
                item.SetLocalization(lang);
            }
        }
        public void Initialize()
        {
            dialogueDict = new Dictionary<string, Dialogue>();
            // This subscription is paired with the removal in Dispose, so disposal detaches the
            // handler from the static event.
            I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalizeHandler;

        }
        public void Dispose()
        {
            I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalizeHandler;

        }

        private void OnLocalizeHandler()
        {
            // Reads the player's saved language rather than I2's current one, parses it into
            // LocalizationLang, and reapplies it to all dialogues.
            LocalizationLang lang = (LocalizationLang)StringEnum.Parse(typeof(LocalizationLang), playerStateDataMutator.GetSafeCurrentLanguage());
            SetLanguage(lang);
        }
        private void LoadDialogue(GenericCallback callback)
        {
            // SelectMany subscribes to the dialogue stream only after the metadata stream emits,
            // so text files are parsed only once every Dialogue instance exists. The result
            // selector keeps only the dialogue stream's value.
            var loadStream = loadMetadataStream().SelectMany(metadata => loadDialogueStream(), (metadata, dialogues) => dialogues);
            // Each stream emits once, so on success the callback fires once with (true, null). The
            // error handler logs the error and passes (false, message). A null callback is allowed
            // in both cases.
            loadStream.Subscribe(result => {
                if(callback != null)
                callback(true, null);
            }, ex => {
                Debug.LogError(ex.Message);
                if (callback != null) callback(false, ex.Message);
            });

        }
        private void LoadLocalMetadata()
        {
            // Each asset's file name becomes the DialogueGroup of the dialogues it defines.
            var localDialogueMetadata = Resources.LoadAll<TextAsset>(PATH_METADATA_LOCAL);
            foreach (var item in localDialogueMetadata)
            {
                var prefix = item.name;
                ParseMetadataCurrentDay(prefix, item.text);
            }

        }
        private void LoadLocalDialogue()
        {
            var localDialogueMetadata = Resources.LoadAll<TextAsset>(PATH_DIALOGUE_LOCAL);
            foreach (var item in localDialogueMetadata)
            {
                var prefix = item.name;
                // The length of the asset name sets how many characters of each lineID form the
                // dialogue id (see ParseDialogueCurrentDay).
                ParseDialogueCurrentDay(prefix, item.text);


            }

        }

        private void ParseDialogue(string dialogueId, string dialogueData)
        {
            Dialogue d;
            // Text for an id that has no metadata is logged and dropped.
            if (dialogueDict.TryGetValue(dialogueId, out d))
            {
                d.AddLocalizedLine(dialogueData);
            }
            else
            {
                Debug.LogErrorFormat("Dialogue instance not found for dialogueId {0}", dialogueId);
            }
        }

        private void ParseMetadataCurrentDay(string prefix, string raw)
        {
            JArray metadataContainer = JArray.Parse(raw);
            // Groups lines by the part of lineID before the first underscore, so "X_1" and "X_2"
            // both belong to dialogue "X". GroupBy keeps groups in first-appearance order, which
            // the next-id links rely on.
            var metadataGroup = metadataContainer.GroupBy(metadata => metadata["lineID"].ToString().Split('_')[0], metadata => metadata)
                .Select(g => new { DialogueId = g.Key, Metadata = g.ToList() });
            var metadataCount = metadataGroup.Count();
            var nextId = string.Empty;
            for (int i = 0; i < metadataCount; i++)
            {
                var metadataInstance = metadataGroup.ElementAt(i);
                // Each dialogue links to the group after it in file order, and the last one gets
                // an empty next id. Example: groups A, B and C link A→B, B→C and C→"".
                if (i < metadataCount - 1)
                {
                    nextId = metadataGroup.ElementAt(i + 1).DialogueId;

                }
                else
                {
                    nextId = string.Empty;
                }
                // Add throws if two metadata files define the same dialogue id.
                dialogueDict.Add(metadataInstance.DialogueId, new Dialogue(prefix, metadataInstance.DialogueId, JArray.FromObject(metadataInstance.Metadata).ToString(), nextId, _dialoguesettings, currentLang));
            }

        }

        private void ParseDialogueCurrentDay(string prefix, string raw)
        {
            JArray dialogueContainer = JArray.Parse(raw);

            // The key is the first prefix.Length + 5 characters of lineID; for a 7-character asset
            // name, that is the first 12. This key must equal a metadata group key for
            // ParseDialogue to find it. Substring throws if a lineID is shorter than that.
            var dialogueGroup = dialogueContainer
                .GroupBy(dialogue => dialogue["lineID"].ToString().Substring(0, prefix.Length+5), dialogue => dialogue)
                .Select(g => new { DialogueId = g.Key, DialogueLine = g.ToList() });
            // loop group


            foreach (var instanceDialogue in dialogueGroup)
            {
                ParseDialogue(instanceDialogue.DialogueId, JArray.FromObject(instanceDialogue.DialogueLine).ToString());
            }
        }
        private IObservable<Unit> loadMetadataStream()
        {
            // Runs the load synchronously on subscribe, emits one Unit and completes. There is
            // nothing to cancel, hence Disposable.Empty.
            return Observable.Create<Unit>(obs =>
            {
                LoadLocalMetadata();
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
                return Disposable.Empty;
            });
        }
        private IObservable<Unit> loadDialogueStream()
        {
            return Observable.Create<Unit>(obs =>
            {
                LoadLocalDialogue();
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
                return Disposable.Empty;
            });
        }

        public string GetRandomDialogueId()
        {
            // The int overload of Range excludes its upper bound, so index falls in 0..Count-1.
            // This requires at least one loaded dialogue.
            int index = UnityEngine.Random.Range(0, dialogueDict.Count);
            List<string> dictKeys = dialogueDict.Keys.ToList();
            return dictKeys.ElementAt(index);
        }
    }

}
