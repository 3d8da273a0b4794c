namespace Fentaza.IAP {
	/// <summary>
	/// The store module of the TT SDK; DefaultModuleName names its default module in purchase events.
	/// </summary>
	public class TTIAP : Singleton<TTIAP> {
		public IAPBase defaultModule;

		protected TTIAP() {}

		public string DefaultModuleName {
			get { return defaultModule != null ? defaultModule.GetType().Name : string.Empty; }
		}
	}
}
