/*
 * Static access layer over ES2 storage for the player's level, currencies, lives, boosters,
 * tutorials, quests, decorations and area progress. The level, currency, life and booster members
 * keep no copy in memory: each get reads storage through LoadGameData with a default, which writes
 * that default on the first read of a missing key, and each set saves at once. Coin, star, shovel
 * and booster saves, and AddLife, fire the injected currency signal. These share one lazily built
 * encrypted setting, while the purchased-decoration, decoration-index, tutorials-done and area
 * members call ES2 without it and cache some results in static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fentaza;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Provides data about the player's progress in the game like level, currency, etc.
    /// <para>Used by <see cref="ES2"/> to save the corresponding data locally.</para>
    /// </summary>
    public static class PlayerProgress
    {
        private static string levelKey = "GameLevel";
        private static string coinKey = "PlayerGameCoin";
        private static string lifeKey = "PlayerGameLife2";
        private static string lifeLastAddedKey = "PlayerGameLifeLastAdded2";
        private static string starKey = "PlayerGameStar";
        private static string everPlayOnKey = "PlayerGameEverPlayOn";
        private static string shovelKey = "PlayerGameShovel";
        private static string shovelUnlockKey = "PlayerGameShovelUnlock";
        private static string boosterKey = "PlayerGameBooster";
        private static string boosterUnlockKey = "PlayerGameBoosterUnlock";
        private static string tutorialClearKey = "TutorClear";
        private static string activeQuestKey = "PlayerGameQuestActive";
        private static string finishedQuestKey = "PlayerGameQuestFinished";
        private static string previousQuestIdKey = "PlayerGameQuestPreviousQuest";
        /// <summary>
        /// Built on first use by whichever of LoadGameData, SaveGameData or a quest getter runs
        /// first, and null until then.
        /// </summary>
        private static ES2Settings saveSetting;
        /// <summary>
        /// Public and assigned from outside; while it is null, currency changes are still saved but
        /// no signal is sent.
        /// </summary>
        public static CurrencyChangedSignal currencyChangedSignal;
        public const int INITIAL_COIN = 1000;
        public const int MAX_LIFE = 5;

        #region base method

        private static void InitSaveSetting()
        {
            saveSetting = new ES2Settings();
            // Values are AES-128 encrypted in a file, so reading them back needs the same
            // encryption settings.
            saveSetting.encrypt = true;
            saveSetting.encryptionType = ES2Settings.EncryptionType.Aes128;
            saveSetting.saveLocation = ES2Settings.SaveLocation.File;
        }

        public static void SaveGameData<T>(T obj, string key)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }

            ES2.Save(obj, key, saveSetting);
        }

        public static T LoadGameData<T>(string key)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }

            return ES2.Load<T>(key, saveSetting);
        }

        /// <summary>
        /// On a missing key the default is saved before loading, so the first read persists it;
        /// e.g. the first lifeLastChanged read stores the current timestamp, and later reads return
        /// that stored time, not the time of the later call.
        /// </summary>
        public static T LoadGameData<T>(string key, T defaultValue)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }

            if (!ES2.Exists(key, saveSetting))
            {
                SaveGameData<T>(defaultValue, key);
            }

            return LoadGameData<T>(key);
        }

        private static void FireCurrencyChangedSignal(CurrencyEnum currencyEnum)
        {
            if (currencyChangedSignal != null)
                currencyChangedSignal.Fire(currencyEnum);
        }

        #endregion base method

        #region currency method

        // LEVEL
        public static int level
        {
            get
            {
                // A player with no saved level starts at 1, and that 1 is written on this first
                // read.
                return LoadGameData<int>(levelKey, 1);
            }
            set
            {
                SaveLevelData(value);
            }
        }

        public static void SaveLevelData(int level)
        {
            SaveGameData(level, levelKey);

        }

        /// <summary>
        /// Read-modify-write against storage: on a fresh save AddLevel(2) reads 1 and saves 3.
        /// Unlike coin or star, no currency signal is fired for level.
        /// </summary>
        public static void AddLevel(int addition)
        {
            SaveLevelData(level + addition);
        }

        // COIN
        public static int coin
        {
            get
            {
                return LoadGameData(coinKey, INITIAL_COIN);
            }
            set
            {
                SaveCoinData(value);
            }
        }

        public static void SaveCoinData(int coin)
        {
            SaveGameData(coin, coinKey);
            FireCurrencyChangedSignal(CurrencyEnum.COIN);
        }

        public static void AddCoin(int addition)
        {
            SaveCoinData(coin + addition);
        }

        /// <summary>
        /// There is no balance check here: UseCoin(1200) with 1000 coins saves -200, and
        /// IsCoinEnough is the separate test.
        /// </summary>
        public static void UseCoin(int cost)
        {
            AddCoin(-cost);
        }

        public static bool IsCoinEnough(int cost)
        {
            // Uses >=, so a cost equal to the balance counts as enough; e.g. 1000 coins cover a
            // cost of 1000.
            return coin >= cost;
        }

        // LIFE
        public static int life
        {
            get
            {
                // Defaults to MAX_LIFE, so a new player starts with full lives.
                return LoadGameData(lifeKey, MAX_LIFE);
            }
            set
            {
                SaveLifeData(value);
            }
        }

        public static double lifeLastChanged
        {
            get
            {
                // The default timestamp is computed on every read, but it is saved only when the
                // key is missing.
                return LoadGameData(lifeLastAddedKey, LifeSystem.GetUnixTimestampNow());
            }
            set
            {
                SaveLifeLastAddedData(value);
            }
        }

        /// <summary>
        /// The LIFE signal is fired here rather than in SaveLifeData, so setting life directly,
        /// including from ResetPlayerProgress, sends no signal.
        /// </summary>
        public static void AddLife(int addition)
        {
            SaveLifeData(life + addition);
            FireCurrencyChangedSignal(CurrencyEnum.LIFE);
        }

        public static void SaveLifeData(int life)
        {
            // Keeps the stored count within 0 to MAX_LIFE; e.g. 4 lives plus 3 is saved as 5, and
            // 1 minus 2 is saved as 0.
            life = Mathf.Clamp(life, 0, MAX_LIFE);
            SaveGameData(life, lifeKey);
        }

        public static void SaveLifeLastAddedData(double time)
        {
            SaveGameData(time, lifeLastAddedKey);
        }

        // STAR
        public static int star
        {
            get
            {
                return LoadGameData(starKey, 0);
            }
            set
            {
                SaveStarData(value);
            }
        }

        public static void AddStar(int addition)
        {
            SaveStarData(star + addition);
        }

        public static void SaveStarData(int star)
        {
            SaveGameData(star, starKey);
            FireCurrencyChangedSignal(CurrencyEnum.STAR);
        }

        // RESET
        public static void ResetPlayerProgress()
        {
            level = 1;
            coin = INITIAL_COIN;
            life = MAX_LIFE;
            star = 0;
            shovel = 0;
            // Booster indexes 0 to 2 are the three that IsBoosterUnlock maps to booster types.
            SaveBoosterData(0, 0);
            SaveBoosterData(1, 0);
            SaveBoosterData(2, 0);
        }

        #endregion

        #region powerup method

        public static bool everPlayOn
        {
            get
            {
                return LoadGameData(everPlayOnKey, false);
            }
            set
            {
                SaveEverPlayOn(value);
            }
        }

        public static void SaveEverPlayOn(bool unlocked)
        {
            SaveGameData(unlocked, everPlayOnKey);
        }

        public static int shovel
        {
            get
            {
                return LoadGameData(shovelKey, 0);
            }
            set
            {
                SaveShovelData(value);
            }
        }

        public static void AddShovel(int addition)
        {
            SaveShovelData(shovel + addition);
        }

        public static void SaveShovelData(int shovel)
        {
            SaveGameData(shovel, shovelKey);
            FireCurrencyChangedSignal(CurrencyEnum.SHOVEL);
        }

        public static bool shovelUnlock
        {
            get
            {
                return LoadGameData(shovelUnlockKey, false);
            }
            set
            {
                SaveShovelUnlockData(value);
            }
        }

        /// <summary>
        /// Shovel count and shovel unlock both fire the SHOVEL signal, just as booster amount and
        /// booster unlock both fire BOOSTER.
        /// </summary>
        public static void SaveShovelUnlockData(bool unlocked)
        {
            SaveGameData(unlocked, shovelUnlockKey);
            FireCurrencyChangedSignal(CurrencyEnum.SHOVEL);
        }

        public static int GetBoosterAmount(int index)
        {
            // Each booster index has its own key, e.g. index 2 reads PlayerGameBooster2, which
            // defaults to 0.
            return LoadGameData(boosterKey + index, 0);
        }

        public static void AddBoosterAmount(int index, int addition)
        {
            SaveBoosterData(index, GetBoosterAmount(index) + addition);
        }

        public static void SaveBoosterData(int index, int boosterAmount)
        {
            SaveGameData(boosterAmount, boosterKey + index);
            FireCurrencyChangedSignal(CurrencyEnum.BOOSTER);
        }

        public static bool GetBoosterUnlock(int index)
        {
            return LoadGameData(boosterUnlockKey + index, false);
        }

        public static void SaveBoosterUnlockData(int index, bool boosterUnlock)
        {
            SaveGameData(boosterUnlock, boosterUnlockKey + index);
            FireCurrencyChangedSignal(CurrencyEnum.BOOSTER);
        }

        public static bool IsBoosterUnlock(BoosterType boosterType)
        {
            // Shovel has its own unlock key, the other three boosters map to indexes 0, 1 and 2,
            // and any other type counts as locked.
            switch (boosterType)
            {
                case BoosterType.SHOVEL:
                    return shovelUnlock;
                case BoosterType.STRIPE_AREA:
                    return GetBoosterUnlock(0);
                case BoosterType.COLOR_FLOOD:
                    return GetBoosterUnlock(1);
                case BoosterType.DOUBLE_FLYING:
                    return GetBoosterUnlock(2);
                default:
                    return false;
            }
        }

        #endregion

        #region tutorial method

        public static bool IsTutorialClear(string tutorialSequenceName)
        {
            // The key is TutorClear plus the sequence name, e.g. Intro gives TutorClearIntro; the
            // first check of a sequence saves false under that key.
            return LoadGameData(tutorialClearKey + tutorialSequenceName, false);
        }

        public static void ClearTutorial(string tutorialSequenceName)
        {
            SaveTutorialClear(tutorialSequenceName, true);
        }

        public static void UnClearTutorial(string tutorialSequenceName)
        {
            SaveTutorialClear(tutorialSequenceName, false);
        }

        public static void SaveTutorialClear(string tutorialSequenceName, bool clear)
        {
            SaveGameData(clear, tutorialClearKey + tutorialSequenceName);
        }

        #endregion

        #region quest method

        public static List<string> activeQuest
        {
            get
            {
                if (saveSetting == null)
                {
                    InitSaveSetting();
                }

                // Logs true when the key is still missing, before the empty list is created.
                Debug.Log(!ES2.Exists(activeQuestKey, saveSetting));
                if (!ES2.Exists(activeQuestKey, saveSetting))
                {
                    ES2.Save<string>(new List<string>(), activeQuestKey, saveSetting);
                }

                // The list is loaded from storage on each read, so edits to it persist only when
                // passed back through the setter or SaveActiveQuestData.
                return ES2.LoadList<string>(activeQuestKey, saveSetting);
            }
            set
            {
                SaveActiveQuestData(value);
            }
        }

        public static HashSet<string> finishedQuest
        {
            get
            {
                if (saveSetting == null)
                {
                    InitSaveSetting();
                }

                Debug.Log(!ES2.Exists(finishedQuestKey, saveSetting));
                if (!ES2.Exists(finishedQuestKey, saveSetting))
                {
                    // Same lazy creation as activeQuest, here with an empty set.
                    ES2.Save<string>(new HashSet<string>(), finishedQuestKey, saveSetting);
                }

                return ES2.LoadHashSet<string>(finishedQuestKey, saveSetting);
            }
            set
            {
                SaveFinishedQuestData(value);
            }

        }

        public static string previousQuestId
        {
            get
            {
                if (saveSetting == null)
                {
                    InitSaveSetting();
                }

                // Unlike the other getters, a missing key returns null without saving anything.
                if (!ES2.Exists(previousQuestIdKey, saveSetting))
                {
                    return null;
                }

                return ES2.Load<string>(previousQuestIdKey, saveSetting);
            }
            set
            {
                ES2.Save<string>(value, previousQuestIdKey, saveSetting);
            }
        }

        public static void SaveActiveQuestData(List<string> activeQuest)
        {
            ES2.Save<string>(activeQuest, activeQuestKey, saveSetting);
        }


        public static void SaveFinishedQuestData(HashSet<string> finishedQuest)
        {
            ES2.Save<string>(finishedQuest, finishedQuestKey, saveSetting);
        }

        #endregion quest method




        #region

        private static readonly string PurchasedDecorationsKey = "PurchasedDecorations";
        private static readonly string DecorationsKey = "Decorations";
        private static readonly string OwnedDecorationsKey = "OwnedDecorations";
        /// <summary>
        /// Loaded once on first access and then used from memory, so later changes to the stored
        /// set by other code are not seen.
        /// </summary>
        private static HashSet<string> purchasedDecorations;
        private static Dictionary<string, int> decorationsIndexes;
        public static HashSet<string> PurchasedDecorations
        {
            get
            {
                if (purchasedDecorations == null)
                {
                    if (ES2.Exists(PurchasedDecorationsKey))
                    {
                        purchasedDecorations = ES2.LoadHashSet<string>(PurchasedDecorationsKey);
                    }
                    else
                    {
                        purchasedDecorations = new HashSet<string>();
                    }
                }
                return purchasedDecorations;
            }
        }

        public static void SavePurchasedDecoration(string environmentId, string variationId)
        {
            // The two parts are joined with a hyphen, e.g. environment a and variation b give a-b.
            string id = environmentId + "-" + variationId;
            // A duplicate logs a warning and returns without saving again.
            if (IsDecorationPurchased(environmentId, variationId))
            {
                Debug.LogWarning("Decoration already purchased");
                return;
            }

            PurchasedDecorations.Add(id);
            // Saves the whole set, with ES2's default settings rather than saveSetting.
            ES2.Save(purchasedDecorations, PurchasedDecorationsKey);
        }

        public static bool IsDecorationPurchased(string environmentId, string variationId)
        {
            string id = environmentId + "-" + variationId;
            return PurchasedDecorations.Contains(id);
        }

        public static Dictionary<string, int> DecorationsIndexes
        {
            get
            {
                if (decorationsIndexes == null)
                {
                    if (ES2.Exists(DecorationsKey))
                    {
                        decorationsIndexes = ES2.LoadDictionary<string, int>(DecorationsKey);
                    }
                    else
                    {
                        decorationsIndexes = new Dictionary<string, int>();
                    }
                }
                return decorationsIndexes;
            }
        }
        public static int GetDecorationIndex(string questId)
        {
            // A missing quest id gets 0 in the cached dictionary and a warning, but that 0 is not
            // saved until SaveDecorationIndex runs.
            if (!DecorationsIndexes.ContainsKey(questId))
            {
                DecorationsIndexes[questId] = 0;
                Debug.LogWarning("Decoration index for " + questId + " not found");
            }
            return DecorationsIndexes[questId];
        }

        public static void SaveDecorationIndex(string questId, int index)
        {
            if (DecorationsIndexes.ContainsKey(questId))
            {
                DecorationsIndexes[questId] = index;
            }
            else
            {
                DecorationsIndexes.Add(questId, index);
            }
            // Saves the whole dictionary each time, with ES2's default settings.
            ES2.Save(DecorationsIndexes, DecorationsKey);
        }


        public static void SaveOwnedDecorations(string questId, int index)
        {
            string key = OwnedDecorationsKey + "_" + questId;
            // A quest with no saved array gets three slots, so index must be 0, 1 or 2, or the
            // assignment throws IndexOutOfRangeException.
            bool[] arr = ES2.Exists(key) ? ES2.LoadArray<bool>(key, saveSetting) : new bool[3];
            arr[index] = true;
            ES2.Save(arr, key, saveSetting);
        }

        public static bool IsDecorationOwned(string questId, int index)
        {
            string key = OwnedDecorationsKey + "_" + questId;
            // For a quest with nothing saved, every index reports as not owned.
            if (ES2.Exists(key))
            {
                bool[] arr = ES2.LoadArray<bool>(key, saveSetting);
                return arr[index];
            }
            return false;
        }

        #region TUTORIAL

        public const string TutorialsDoneSaveKey = "TutorialsDone";
        private static List<string> tutorialsDoneKeys;
        public static List<string> TutorialsDoneKeys
        {
            get
            {
                if (tutorialsDoneKeys == null)
                {
                    // Cached after the first read, like PurchasedDecorations.
                    tutorialsDoneKeys = ES2.Exists(TutorialsDoneSaveKey) ? ES2.LoadList<string>(TutorialsDoneSaveKey) : new List<string>();
                }
                return tutorialsDoneKeys;
            }
        }

        #endregion

        #region LOCATION
        public const string AreaProgressIndexKey = "AreaProgressIndex";
        private static int currentAreaProgressIndex;
        public static int CurrentAreaProgressIndex
        {
            get
            {
                // When the key exists, the stored value is loaded and written back unchanged; when
                // it is missing, the last value held in the static field is returned (0 at start)
                // and nothing is saved.
                if (ES2.Exists(AreaProgressIndexKey))
                {
                    currentAreaProgressIndex = ES2.Load<int>(AreaProgressIndexKey);
                ES2.Save<int>(currentAreaProgressIndex, AreaProgressIndexKey);
                }
                return currentAreaProgressIndex;
            }
            set
            {
                currentAreaProgressIndex = value;
                ES2.Save(currentAreaProgressIndex, AreaProgressIndexKey);
            }
        }
        #endregion

        #endregion

        private static string everBuyStarterPackKey = "PlayerIAPEverBuyStarterPack";
        public static bool everBuyStarterPack
        {
            // Reads false on a fresh save and writes that false on the first read, like the other
            // LoadGameData defaults.
            get { return LoadGameData(everBuyStarterPackKey, false); }
            set
            {
                SaveEverBuyStarterPack(value);
            }
        }
        public static void SaveEverBuyStarterPack(bool everBuy)
        {
            SaveGameData(everBuy, everBuyStarterPackKey);
        }
    }
}
