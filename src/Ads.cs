/// <summary>
/// Banner ads. There is no ad service here, so there is no banner to show or hide.
/// </summary>
public class Ads {

	static Ads instance_;

	public static Ads instance {
		get {
			if (instance_ == null)
				instance_ = new Ads();
			return instance_;
		}
	}

	public void createBanner() {
	}

	public void hideBanner(bool hide) {
	}
}
