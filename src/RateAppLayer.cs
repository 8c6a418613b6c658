using UnityEngine;

/// <summary>
/// The yes/no dialog that asks for a rating. Yes opens the game's store page and remembers it, so
/// the prompt is not asked again; the caller's onDialogDone runs after that.
/// </summary>
public class RateAppLayer : DialogLayer
{
	static string[] rateTexts = new string[] {
		"Enjoying the game? Please rate it!",
		"Do you like shooting with us? Rate the game and tell us!",
		"Help us make more free games: rate this one!",
	};

	public void Init(UIToolkit fonts, UIToolkit sprites)
	{
		Init(fonts, sprites, null, DialogLayer.Style.YesNo);
		// Subscribed first, so it runs before the caller's handler.
		onDialogDone += delegate(bool success) {
			if (!success)
				return;
			GGSupportMenu.instance.OpenStoreUrl(Application.bundleIdentifier, ConfigBase.instance.rateProvider);
			PlayerSettings.instance.Model.wentToRateApp = true;
			PlayerSettings.instance.Save();
		};
	}

	public string RandomRateText()
	{
		return rateTexts[Random.Range(0, rateTexts.Length)];
	}
}
