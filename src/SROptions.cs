/*
 * Holds one shared options object whose integer properties store amounts and a level, and whose
 * parameterless methods pass those stored values to GameController or SRDebuggerCheatMediator. A
 * value must be set through its property before the matching method is called, since each method
 * reads the backing field at call time. Every method does nothing when its target instance is
 * null. The nested attributes only store metadata; nothing in this class reads them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using SRF;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable InconsistentNaming

public class SROptions {
    /// <summary>
    /// Created once when the type is initialised and returned by Current, so every caller of
    /// Current shares these field values.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    /// <summary>
    /// These amounts are never reset by the methods that use them, so calling a method twice passes
    /// the same value both times.
    /// </summary>
    public int _addCoin;
    public int _addDust;
    public int _addLife;

    /// <summary>
    /// Starts at 1, so calling SetLevel before Level is changed passes 1.
    /// </summary>
    public int _level = 1;

    [AttributeUsage(AttributeTargets.Property)]
    [SuppressMessage("ReSharper", "StyleCop.CSharp.NamingRules")]
    public sealed class NumberRangeAttribute : Attribute {
        /// <summary>
        /// Stored exactly as given; the constructor does not check that min is at most max.
        /// </summary>
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max) {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    [SuppressMessage("ReSharper", "StyleCop.CSharp.NamingRules")]
    public sealed class IncrementAttribute : Attribute {
        /// <summary>
        /// AddCoin is tagged with 100000 as its step value.
        /// </summary>
        public readonly double Increment;

        public IncrementAttribute(double increment) {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    [SuppressMessage("ReSharper", "StyleCop.CSharp.NamingRules")]
    public sealed class SortAttribute : Attribute {
        /// <summary>
        /// Stored as given; which order a larger or smaller value produces is decided by whatever
        /// reads this attribute.
        /// </summary>
        public readonly int SortPriority;

        public SortAttribute(int priority) {
            SortPriority = priority;
        }
    }

    /// <summary>
    /// Specify a different/friendlier name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    [SuppressMessage("ReSharper", "StyleCop.CSharp.NamingRules")]
    public sealed class DisplayNameAttribute : Attribute {
        public readonly string Name;

        public DisplayNameAttribute(string name) {
            Name = name;
        }
    }

    public SROptions() {
    }

    public int Level {
        get { return _level; }
        // Assigns without any range check and without calling OnPropertyChanged, so this setter
        // never raises PropertyChanged; the other setters behave the same way.
        set { _level = value; }
    }

    [Increment(100000)]
    public int AddCoin {
        get { return _addCoin; }
        set { _addCoin = value; }
    }

    public int AddLife {
        get { return _addLife; }
        set { _addLife = value; }
    }

    public int AddDust {
        get { return _addDust; }
        set { _addDust = value; }
    }

    [Category("Cheat")]
    [DisplayName("Win Match")]
    public void WinMatch() {
        // If no GameController instance exists, the call is skipped without any message.
        if (GameController.Instance != null) {
            GameController.Instance.ChangeGameState(GameState.ON_WIN);
        }
    }

    [DisplayName("Set Level")]
    [Category("Cheat")]
    public void SetLevel() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            // Passes the current _level, so a value set through Level just before this call is the
            // one sent.
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.SetLevel(_level);
        }
    }

    [Category("Cheat")]
    [DisplayName("Add Coin")]
    public void AddCoinMethod() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.AddCoinMethod(_addCoin);
        }
    }

    [Category("Cheat")]
    [DisplayName("Add Life")]
    public void AddLifeMethod() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.AddLifeMethod(_addLife);
        }
    }

    [Category("Cheat")]
    [DisplayName("Add Dust")]
    public void AddDustMethod() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.AddDustMethod(_addDust);
        }
    }

    [Category("Debug")]
    [DisplayName("Toggle FPS Counter")]
    public void ToggleFPSCounter() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.ToggleFPSCounter();
        }
    }

    [Category("Debug")]
    [DisplayName("Print Game State")]
    public void PrintGameState() {
        if (GameController.Instance != null) {
            // Logs the current value of currentGameState, converted to text by string
            // concatenation.
            Debug.Log("GAMESTATE PRINT : " + GameController.Instance.currentGameState);
        }
    }

    [DisplayName("Save To Cloud")]
    [Category("Service")]
    public void SaveToCloud() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.SaveToCloud();
        }
    }

    [DisplayName("Test Push All Notifications")]
    [Category("Service")]
    public void TestPushAllNotifications() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.PushAllNotifications();
        }
    }

    [DisplayName("Test Clear All Notifications")]
    [Category("Service")]
    public void TestClearAllNotifications() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.ClearNotifications();
        }
    }

    [DisplayName("Revive Reward Ads Widget")]
    [Category("Service")]
    public void ReviveRewardAdsWidget() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.ReviveRewardAdsWidget();
        }
    }

    [DisplayName("Toggle Canvas Analytics")]
    [Category("Debug")]
    public void ToggleCanvasAnalytics() {
        if (Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance != null) {
            Fentaza.Dreamscapes.SRDebuggerCheatMediator.Instance.ToggleCanvasAnalytics();
        }
    }

    /// <summary>
    /// Always returns the single instance created in _current; no other instance is reachable
    /// through this property.
    /// </summary>
    public static SROptions Current {
        get { return _current; }
    }

    public event SROptionsPropertyChanged PropertyChanged;

    /// <summary>
    /// Calls every attached handler with this instance and the given name, and does nothing when no
    /// handler is attached; no other member of this class calls it.
    /// </summary>
    public void OnPropertyChanged(string propertyName) {
        if (PropertyChanged != null) {
            PropertyChanged(this, propertyName);
        }
    }
}
