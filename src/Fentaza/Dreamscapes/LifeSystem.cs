/*
 * Keeps one LifeModel per id and brings each up to date with the clock. Tick visits every stored
 * model, and each query or change first resolves its model through GetModel, which builds the
 * player's own model from saved data the first time it is asked for. Every change of count or
 * timestamp goes through AddLife, SetLife or SaveLastChanged, which call the model's save actions
 * when set and otherwise write the model's own properties. UpdateLife grants the whole refresh
 * periods elapsed since lifeLastChanged, moves that timestamp forward by exactly those periods,
 * then recomputes isCountdown and the countdown text. Any other id must be registered before use,
 * or GetModel throws.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Lives per LifeModel id: the player's own lives (id null or empty), a periodic challenge's
    /// tries, rewarded-ad watches. A model below its regen threshold gains lifePerRefresh every
    /// lifeRefreshSeconds after its last change, up to its maximum. Changes go through the model's
    /// save actions, so they reach the player data.
    /// </summary>
    public class LifeSystem : IInitializable, ITickable, IDisposable
    {
        /// <summary>
        /// Key maps both null and empty ids to this id, so either one names the player's own model.
        /// </summary>
        private const string MAIN_LIFE_ID = "";

        /// <summary>
        /// Injected by Zenject; these are only read when GetModel builds the player's own model.
        /// </summary>
        [Inject]
        private PlayerStateData playerStateData = null;

        [Inject]
        private PlayerStateDataMutator playerStateDataMutator = null;

        [Inject]
        private GameConfigGetter gameConfigGetter = null;

        /// <summary>
        /// Keyed by the value Key returns, never by the raw id a caller passes.
        /// </summary>
        private Dictionary<string, LifeModel> lifeModels = new Dictionary<string, LifeModel>();

        /// <summary>
        /// Every regeneration and countdown calculation takes its time from here, in seconds.
        /// </summary>
        public static double GetUnixTimestampNow()
        {
            return DateTimeUtility.GetUnixTimestampNow();
        }

        /// <summary>
        /// Does nothing; the player's model is built lazily by the first Tick or query.
        /// </summary>
        public void Initialize()
        {
        }

        public void Tick()
        {
            // Called first so the player's model exists and regenerates even if nothing has
            // queried it yet.
            GetModel(MAIN_LIFE_ID);
            // Loops over a copy, so a model added or removed while lives update does not break the
            // enumeration.
            foreach (var pair in new List<KeyValuePair<string, LifeModel>>(lifeModels))
            {
                UpdateLife(pair.Key, pair.Value);
            }
        }

        public void Dispose()
        {
            // After this, the next GetModel for the player rebuilds the model from player data.
            lifeModels.Clear();
        }

        #region Models
        public void RegisterLifeModel(string id, LifeModel lifeModel)
        {
            // Replaces any model already under this id; the UpdateLife call then grants at once
            // any regeneration owed since its lastChanged.
            lifeModels[Key(id)] = lifeModel;
            UpdateLife(Key(id), lifeModel);
        }

        public void UnregisterLifeModel(string id)
        {
            lifeModels.Remove(Key(id));
        }

        private static string Key(string id)
        {
            return string.IsNullOrEmpty(id) ? MAIN_LIFE_ID : id;
        }

        /// <summary>
        /// The player's own model is made on first use from the saved lives and the life config.
        /// </summary>
        private LifeModel GetModel(string id)
        {
            id = Key(id);
            LifeModel model;
            // A missing non-player id leaves model null and falls through to the throw below.
            if (!lifeModels.TryGetValue(id, out model) && id == MAIN_LIFE_ID)
            {
                int maxLife = gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value;
                model = new LifeModel(playerStateData.life, playerStateData.lifeLastChanged)
                    .WithConstant(maxLife,
                        gameConfigGetter.GameConfig_Misc_GetLifeRefreshSeconds().Value, 1,
                        maxLife - 1,
                        gameConfigGetter.GameConfig_Misc_GetCoinForReplenishLife().Value)
                    .WithSaveAction((_id, val) => playerStateDataMutator.SetLife(val),
                        (_id, val) => playerStateDataMutator.AddLife(val),
                        (_id, timestamp) => playerStateDataMutator.SetLifeLastChanged(timestamp));
                // Stored before UpdateLife so that calls made during the update find this model.
                lifeModels[id] = model;
                UpdateLife(id, model);
            }
            if (model == null)
                throw new KeyNotFoundException("No life model registered for " + id);
            return model;
        }
        #endregion

        #region Queries
        public ObscuredIntReactiveProperty CurrentLife(string id = MAIN_LIFE_ID)
        {
            return GetModel(id).currentLife;
        }

        public int LifeAmountMax(string id = MAIN_LIFE_ID)
        {
            return GetModel(id).lifeAmountMax;
        }

        public int ReplenishCost(string id = MAIN_LIFE_ID)
        {
            return GetModel(id).lifeReplenishCost;
        }

        public IReactiveProperty<string> TimeUntilRegenString(string id = MAIN_LIFE_ID)
        {
            return GetModel(id).timeUntilRegenString;
        }

        /// <summary>
        /// Lives regenerate while the count is at or below the model's threshold.
        /// </summary>
        public bool IsValidToRegen(string id = MAIN_LIFE_ID)
        {
            var model = GetModel(id);
            return model.currentLife.Value <= model.lifeRegenThreshold;
        }

        public bool IsCountDown(string id = MAIN_LIFE_ID)
        {
            return GetModel(id).isCountdown;
        }

        public bool IsPlayerLifeEmpty(string id = MAIN_LIFE_ID)
        {
            return GetModel(id).currentLife.Value <= 0;
        }

        /// <summary>
        /// Seconds until the player's own lives are full again; 0 when they are full.
        /// </summary>
        public double TimeUntilLifeFull
        {
            get
            {
                var model = GetModel(MAIN_LIFE_ID);
                int missing = model.lifeAmountMax - model.currentLife.Value;
                if (missing <= 0 || !IsValidToRegen(MAIN_LIFE_ID))
                    return 0;
                // Rounds up: with 3 lives missing and 2 per refresh, (3 + 1) / 2 gives 2
                // refreshes. Math.Max keeps the divisor at 1 or more.
                int refreshes = (missing + model.lifePerRefresh - 1) / Math.Max(1, model.lifePerRefresh);
                double untilNext = SecondsUntilNextLife(model, GetUnixTimestampNow());
                // Example: 5 max, 2 current, 1 per refresh, 1800 s period, 600 s to the next life:
                // 600 + 2 × 1800 = 4200 s.
                return untilNext + (refreshes - 1) * (double)model.lifeRefreshSeconds;
            }
        }
        #endregion

        #region Changes
        public void IncreaseLife(int amount)
        {
            IncreaseLife(MAIN_LIFE_ID, amount);
        }

        public void IncreaseLife(string id, int amount)
        {
            var model = GetModel(id);
            // No cap at the maximum here; UpdateLife then stops the countdown if the count rose
            // above the threshold.
            AddLife(Key(id), model, amount);
            UpdateLife(Key(id), model);
        }

        public void DecreaseLife(int amount)
        {
            DecreaseLife(MAIN_LIFE_ID, amount);
        }

        /// <summary>
        /// With useBuyProtectionHouse, running unlimited-life time keeps the player's lives.
        /// </summary>
        public void DecreaseLife(string id, int amount, bool useBuyProtectionHouse = false)
        {
            // This checks the player's unlimited-life time whatever id is passed.
            if (useBuyProtectionHouse && playerStateData.unlimitedLifeRemainingTime.Value > 0)
                return;
            var model = GetModel(id);
            // A life lost while none is counting down starts its countdown now.
            TrySaveLifeLastChangedToNow(id);
            // Takes at most the current count, so 5 lost from 2 subtracts 2 and the count stops at
            // 0.
            AddLife(Key(id), model, -Math.Min(amount, (int)model.currentLife.Value));
            UpdateLife(Key(id), model);
        }

        public void ReplenishLife()
        {
            ReplenishLife(MAIN_LIFE_ID);
        }

        public void ReplenishLife(string id)
        {
            var model = GetModel(id);
            // Fills to the maximum but keeps a higher count: 7 with a maximum of 5 stays 7.
            SetLife(Key(id), model, Math.Max(model.lifeAmountMax, (int)model.currentLife.Value));
            UpdateLife(Key(id), model);
        }

        /// <summary>
        /// Brings the lives and the countdown up to date now.
        /// </summary>
        public void CheckLifeCountdown(string id = MAIN_LIFE_ID)
        {
            UpdateLife(Key(id), GetModel(id));
        }

        /// <summary>
        /// Starts the regen time from now, unless a countdown is already running.
        /// </summary>
        public void TrySaveLifeLastChangedToNow(string id = MAIN_LIFE_ID)
        {
            var model = GetModel(id);
            // isCountdown is the value set by the last UpdateLife, not recomputed here.
            if (!model.isCountdown)
                SaveLastChanged(Key(id), model, GetUnixTimestampNow());
        }

        /// <summary>
        /// While the lives are full (no countdown), moves the last change to now, so the countdown
        /// of the next lost life starts from the moment it is lost.
        /// </summary>
        public void TryResetLastChangedToNow(string id = MAIN_LIFE_ID)
        {
            // Has exactly the effect of TrySaveLifeLastChangedToNow.
            TrySaveLifeLastChangedToNow(id);
        }
        #endregion

        #region Regeneration
        private void UpdateLife(string id, LifeModel model)
        {
            double now = GetUnixTimestampNow();
            // The period check avoids dividing by zero below and turns regeneration off for a
            // model with a zero period.
            if (model.currentLife.Value <= model.lifeRegenThreshold && model.lifeRefreshSeconds > 0)
            {
                double elapsed = now - model.lifeLastChanged.Value;
                // Whole periods only; a clock earlier than lastChanged gives 0. Example:
                // lastChanged 1000, period 300, now 1700 gives 700 s elapsed, 2 refreshes.
                int refreshes = elapsed > 0 ? (int)(elapsed / model.lifeRefreshSeconds) : 0;
                if (refreshes > 0)
                {
                    int missing = model.lifeAmountMax - model.currentLife.Value;
                    // Capped at the missing count, so regeneration never passes the maximum.
                    int gained = Math.Min(missing, refreshes * model.lifePerRefresh);
                    if (gained > 0)
                        AddLife(id, model, gained);
                    // Moves forward by whole periods instead of to now, so in the example it
                    // becomes 1600 and the spare 100 s count toward the next life. This runs even
                    // when nothing was gained.
                    SaveLastChanged(id, model, model.lifeLastChanged.Value + refreshes * (double)model.lifeRefreshSeconds);
                }
            }

            // Recomputed after regeneration, so a model that just climbed above its threshold
            // shows the full text at once.
            model.isCountdown = model.currentLife.Value <= model.lifeRegenThreshold && model.lifeRefreshSeconds > 0;
            // Rounds up, so 0.2 s left shows as 1 s rather than 0.
            model.timeUntilRegenString.Value = model.isCountdown
                ? DateTimeUtility.ToTimeString(TimeSpan.FromSeconds(Math.Ceiling(SecondsUntilNextLife(model, now))))
                : LocalizationWrapper.GetTranslation(model.lifeFullStringKey);
        }

        private static double SecondsUntilNextLife(LifeModel model, double now)
        {
            // Example: lastChanged 1600, period 300, now 1700 leaves 200 s; the clamp keeps the
            // result between 0 and one period.
            double remaining = model.lifeLastChanged.Value + model.lifeRefreshSeconds - now;
            return Math.Max(0, Math.Min(model.lifeRefreshSeconds, remaining));
        }

        private static void AddLife(string id, LifeModel model, int amount)
        {
            // The id passed is always the normalized key; the player's save actions ignore it.
            if (model.addLifeAction != null)
                model.addLifeAction(id, amount);
            else
                model.currentLife.Value += amount;
        }

        private static void SetLife(string id, LifeModel model, int value)
        {
            if (model.setLifeAction != null)
                model.setLifeAction(id, value);
            else
                model.currentLife.Value = value;
        }

        private static void SaveLastChanged(string id, LifeModel model, double timestamp)
        {
            if (model.saveLifeLastChangedAction != null)
                model.saveLifeLastChangedAction(id, timestamp);
            else
                model.lifeLastChanged.Value = timestamp;
        }
        #endregion
    }
}
