namespace Fentaza.IAP {
	/// <summary>
	/// A store backend; IAPBase subclasses hold one.
	/// </summary>
	public interface IIAPService {
	}
}
