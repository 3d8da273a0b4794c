/*
 * Holds one life counter's state and settings: the reactive current value and last-change time, a
 * reactive countdown text, tuning constants and save callbacks. An instance is created with the
 * constructor and then filled through the chained With methods. Each With method assigns its
 * fields and returns the same instance, so the calls can run in any order.
 */
using Zenject;
using UniRx;
using System;

namespace Fentaza.Dreamscapes
{
	public class LifeModel
	{
		public bool isCountdown;
		public ObscuredIntReactiveProperty currentLife;
		public ObscuredDoubleReactiveProperty lifeLastChanged;
		public ReactiveProperty<string> timeUntilRegenString;
		public string lifeFullStringKey = "UI-new/general/full";
		
		public int lifeAmountMax;
		public int lifeRefreshSeconds;
		public int lifePerRefresh;
		public int lifeRegenThreshold;
		public int lifeReplenishCost;

		public Action<string, int> setLifeAction;
		public Action<string, int> addLifeAction;
		public Action<string, double> saveLifeLastChangedAction;

		/// <summary>
		/// Only the two reactive properties are needed up front. The constants stay zero and the
		/// callbacks stay null until the matching With methods run; the countdown text starts as an
		/// empty reactive property.
		/// </summary>
		public LifeModel(ObscuredIntReactiveProperty currentLife, ObscuredDoubleReactiveProperty lifeLastChanged)
		{
			isCountdown = false;
			this.currentLife = currentLife;
			this.lifeLastChanged = lifeLastChanged;

			timeUntilRegenString = new ReactiveProperty<string>();
		}

		public LifeModel WithLifeFullString(string value)
		{
			lifeFullStringKey = value;
			return this;
		}

		public LifeModel WithConstant(int maxLife, int lifeRefreshSeconds, int lifePerRefresh, int lifeRegenThreshold, int lifeReplenishCost)
		{
			lifeAmountMax = maxLife;
			this.lifeRefreshSeconds = lifeRefreshSeconds;
			this.lifePerRefresh = lifePerRefresh;
			this.lifeRegenThreshold = lifeRegenThreshold;
			this.lifeReplenishCost = lifeReplenishCost;

			return this;
		}

		public LifeModel WithSaveAction(Action<string, int> setLifeAction, Action<string, int> addLifeAction, Action<string, double> saveLifeLastChangedAction)
		{
			this.setLifeAction = setLifeAction;
			this.addLifeAction = addLifeAction;
			this.saveLifeLastChangedAction = saveLifeLastChangedAction;

			return this;
		}
	}
}
