using System.Collections.Generic;

/// <summary>
/// The game's settings: no promotion and no promoted apps; Giftiz and rating on, rated on Google Play.
/// </summary>
public class ConfigBase {

	/// <summary>
	/// Another app shown as a button that opens its store page.
	/// </summary>
	public class PromoListItem {
		public string iconName;
		public string packageName;
		public string badgeName;
	}

	public static ConfigBase instance_;

	public static ConfigBase instance {
		get {
			if (instance_ == null)
				instance_ = new ConfigBase();
			return instance_;
		}
	}

	public bool isPromotedUser = false;
	public string promotionMessage = string.Empty;
	public bool useGiftiz = true;
	public bool canUseRate = true;
	public List<PromoListItem> promoItems = new List<PromoListItem>();
	public GGSupportMenu.RateProvider rateProvider = GGSupportMenu.RateProvider.GooglePlay;
}
