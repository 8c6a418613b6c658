using UnityEngine;

/// <summary>
/// Android side of the sign-in and achievements service. Off Android each call takes the base
/// behaviour: signed in, and nothing to send.
/// </summary>
public class GGSocialGamingAndroid : GGSocialGaming {

	private AndroidJavaObject javaInstance;

	public GGSocialGamingAndroid() {
		if (Application.platform != RuntimePlatform.Android)
			return;

		using (var pluginClass = new AndroidJavaClass("com.oblador.unityutil.GGGooglePlayServices")) {
			javaInstance = pluginClass.CallStatic<AndroidJavaObject>("instance");
		}
	}

	public override bool isSignedIn() {
		if (Application.platform != RuntimePlatform.Android)
			return base.isSignedIn();

		return javaInstance.Call<bool>("isSignedIn");
	}

	public override void unlockAchievement(string achivement) {
		if (Application.platform != RuntimePlatform.Android)
			return;

		javaInstance.Call("unlockAchievement", achivement);
	}

	public override void displayAchivements() {
		if (Application.platform != RuntimePlatform.Android)
			return;

		javaInstance.Call("displayAchivements");
	}

	public override void signIn() {
		if (Application.platform != RuntimePlatform.Android)
			return;

		javaInstance.Call("signIn");
	}
}
