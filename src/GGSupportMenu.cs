using UnityEngine;

/// <summary>
/// The phone's services the menus use: the network check, store pages and the Facebook page. Pages
/// open through Application.OpenURL.
/// </summary>
public class GGSupportMenu {

	public enum RateProvider {
		GooglePlay,
		Amazon
	}

	private const string FacebookPageUrl = "https://www.facebook.com/YOUR_FACEBOOK_PAGE";
	// The free coins that the like buttons promise.
	private const int FacebookLikeCoins = 100;

	static GGSupportMenu instance_;

	public static GGSupportMenu instance {
		get {
			if (instance_ == null)
				instance_ = new GGSupportMenu();
			return instance_;
		}
	}

	public bool isNetworkConnected() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public void OpenStoreUrl(string packageName, RateProvider provider) {
		if (provider == RateProvider.Amazon)
			Application.OpenURL("https://www.amazon.com/gp/mas/dl/android?p=" + packageName);
		else
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
	}

	/// <summary>
	/// Opens the page; the first time, the player gets the free coins.
	/// </summary>
	public void showFacebookLike() {
		Application.OpenURL(FacebookPageUrl);

		PlayerSettings settings = PlayerSettings.instance;
		if (settings.Model.playerLikedFacebookPage)
			return;

		settings.Model.playerLikedFacebookPage = true;
		settings.Model.coins += FacebookLikeCoins;
		settings.Save();
	}
}
