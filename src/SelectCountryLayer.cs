using UnityEngine;

/// <summary>
/// Country picker: a label on top, one button per flag in rows below it and a back arrow.
/// </summary>
public class SelectCountryLayer : LayerBase
{
	public event OnClickAction onBack;
	public event OnClickActionWithTag onCountrySelected;

	public void Init(UIToolkit sprites, UIToolkit sprites2, string labelFilename)
	{
		float padding = 10 * UI.scaleFactor;
		int columns = 5;
		string[] flags = GameConstants.Instance.FlagsFilenames;
		int rows = (flags.Length + columns - 1) / columns;

		beginUpdates();

		UISprite label = sprites2.addSprite(labelFilename, 0, 0);
		label.pixelsFromTopLeft((int)(padding / UI.scaleFactor), (int)((Screen.width - label.width) * 0.5f / UI.scaleFactor));
		addChild(label);

		var backButton = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", 0, 0);
		backButton.pixelsFromTopLeft((int)((Screen.height - backButton.height - padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		backButton.onTouchUpInside += (a) => {
			if (onBack != null)
				onBack();
		};
		addChild(backButton);

		// The flags fill the space between the label and the back arrow, scaled down so a row fits
		// the width and all rows fit the height, never enlarged.
		float top = -label.localPosition.y + label.height + padding;
		float bottom = -backButton.localPosition.y - backButton.height * 0.5f - padding;
		UITextureInfo info = sprites.textureInfoForFilename(flags[0]);
		float sc = Mathf.Min(1, Mathf.Min((Screen.width - (columns + 1) * padding) / columns / info.sourceSize.x,
		                                  (bottom - top - (rows - 1) * padding) / rows / info.sourceSize.y));

		for (int i = 0; i < flags.Length; i++) {
			UIButton button = GGZoomButton.create(sprites, flags[i], flags[i], 0, 0);
			button.localScale = new Vector3(sc, sc, button.localScale.z);
			// Each row is centred; the last one may hold fewer flags.
			int inRow = Mathf.Min(columns, flags.Length - i / columns * columns);
			float rowX = (Screen.width - inRow * button.width - (inRow - 1) * padding) * 0.5f;
			button.pixelsFromTopLeft((int)((top + i / columns * (button.height + padding)) / UI.scaleFactor), (int)((rowX + i % columns * (button.width + padding)) / UI.scaleFactor));
			// A local copy, so each handler reports its own flag.
			int flag = i;
			button.onTouchUpInside += (a) => {
				if (onCountrySelected != null)
					onCountrySelected(flag);
			};
			addChild(button);
		}

		endUpdates();
	}
}
