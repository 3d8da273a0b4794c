using System;

namespace Fentaza.IAP {
	/// <summary>
	/// A store item as the catalog describes it.
	/// </summary>
	[Serializable]
	public abstract class IAPItem {
		public string ItemId { get; }
		public string Title { get; }
		public string Description { get; }
		public bool IsActive { get; }

		protected IAPItem(string itemId, string title, string description, bool isActive) {
			ItemId = itemId;
			Title = title;
			Description = description;
			IsActive = isActive;
		}
	}
}
