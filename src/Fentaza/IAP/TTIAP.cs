using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.IAP {
	/// <summary>
	/// The store module of the TT SDK; DefaultModuleName names its default module in purchase events.
	/// </summary>
	public class TTIAP : Singleton<TTIAP> {
		/// <summary>
		/// Must carry an IAPBase component; the subclass it holds picks the store.
		/// </summary>
		public GameObject defaultModulePrefab;
		public IAPBase defaultModule { get; private set; }

		protected TTIAP() {}

		public string DefaultModuleName {
			get { return defaultModule != null ? defaultModule.GetType().Name : string.Empty; }
		}

		// The store initializes as soon as the SDK starts, so prices are ready before a shop opens.
		void Awake() {
			if (defaultModulePrefab) {
				GameObject module = Instantiate(defaultModulePrefab);
				DontDestroyOnLoad(module);
				defaultModule = module.GetComponent<IAPBase>();
				defaultModule.Init((result, prices) => Debug.Log("TTIAP: Store " + (result.IsSuccess ? "initialized with " + prices.Count + " products" : "not available")));
			}
		}

		public void Purchase(string itemId, Action<IAPResult, IAPReceipt> callback) {
			defaultModule.Purchase(itemId, callback);
		}

		public void GetLocalizedPrice(string itemId, Action<IAPResult, IAPPrice> callback) {
			defaultModule.GetLocalizedPrice(itemId, callback);
		}
	}
}
