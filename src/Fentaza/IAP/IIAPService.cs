using System;
using System.Collections.Generic;

namespace Fentaza.IAP {
	/// <summary>
	/// A store backend; IAPBase subclasses hold one. Each call answers once through its callback.
	/// </summary>
	public interface IIAPService {
		void Init(Action<IAPResult, List<IAPPrice>> callback);
		void Purchase(string itemId, Action<IAPResult, IAPReceipt> callback);
	}
}
