/*
 * Lays out a centered result dialog: a stars sprite at its top, a wrapping main message, a
 * half-transparent progress track with a fill bar, then a score line and a coin line. Each element
 * is centered horizontally in the dialog and stacked below the one before it. The setters change
 * the text and recenter the line, because its width changes with the string. All text shares one
 * UIText whose wrap mode is switched per line, so SetMainText and SetScore set the mode their line
 * needs before writing.
 */
using UnityEngine;

public class SuccessDialog : LayerBase
{
	public UIProgressBar progress;

	public UITextInstance mainText;

	UISprite progressBck;

	UISprite dialog;
	UISprite stars;

	public UITextInstance score;

	UIText futura19;

	int z = 0;

	UITextInstance coins;

	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts)
	{
		// The margin is in unscaled units: it is either multiplied by UI.scaleFactor or added
		// after the division.
		float margin = 10;

		beginUpdates();
		
		// The dialog sits at depth z + 4, while the rest of the content sits at z.
		dialog = sprites.addSprite("dialog.png", 0, 0, z + 4);
		dialog.positionCenter();
		addChild(dialog);
		
		stars = sprites.addSprite("dialog-stars.png", 0, 0, z);
		stars.pixelsFromTopLeft((int)(-dialog.localPosition.y / UI.scaleFactor), (int)((dialog.localPosition.x + (dialog.width - stars.width) * 0.5f) / UI.scaleFactor));
		addChild(stars);
		
		futura19 = new UIText(fonts, "futura-19", "futura-19.png");
		// The main text wraps at 90% of the dialog width, given in unscaled units.
		futura19.lineWrapWidth = dialog.width * 0.9f / UI.scaleFactor;
		futura19.wrapMode = UITextLineWrapMode.MinimumLength;
		
		// Converts byte RGB channels to Unity's 0 to 1 range.
		Color color = new Color(67.0f / 255, 70.0f / 255, 54.0f / 255);
		mainText = futura19.addTextInstance("League Completed! Ranking: 10 Place", 0, 0, 1, z, color);
		mainText.pixelsFromTopLeft((int)((-stars.localPosition.y + stars.height) / UI.scaleFactor), (int)((dialog.localPosition.x + (dialog.width - mainText.width) * 0.5f) / UI.scaleFactor));
		addChild(mainText);
		
		// The top of the track is 115 scaled pixels plus the margin below the dialog's top.
		float progressBckYOffset = -dialog.localPosition.y + 115 * UI.scaleFactor + margin * UI.scaleFactor;
		progressBck = sprites2.addSprite("progress-back.png", 0, 0, z);
		progressBck.pixelsFromTopLeft((int)(progressBckYOffset / UI.scaleFactor), (int)((dialog.localPosition.x + (dialog.width - progressBck.width) * 0.5f) / UI.scaleFactor));
		Color c = Color.white;
		c.a = 0.5f;
		progressBck.color = c;
		addChild(progressBck);
		
		// The fill bar is inset one pixel from the track's top-left corner.
		progress = UIProgressBar.create(sprites2, "progress-fill.png", (int)progressBck.localPosition.x + 1, -(int)progressBck.localPosition.y + 1, false, z);
		progress.resizeTextureOnChange = true;
		progress.value = 0.5f;
		
		addChild(progress);
		
		// The score and coin lines are single lines, so wrapping is switched off before they are
		// created.
		futura19.wrapMode = UITextLineWrapMode.None;
		score = futura19.addTextInstance("Score: +400", 0, 0, 1, z, color);
		score.pixelsFromTopLeft((int)((-progressBck.localPosition.y + progressBck.height) / UI.scaleFactor + margin), (int)((dialog.localPosition.x + (dialog.width - score.width) * 0.5f) / UI.scaleFactor));
		addChild(score);



		coins = futura19.addTextInstance("Coins: +0", 0, 0, 1, z, color);
		coins.pixelsFromTopLeft((int)((-score.localPosition.y + score.height) / UI.scaleFactor + margin), (int)((dialog.localPosition.x + (dialog.width - coins.width) * 0.5f) / UI.scaleFactor));
		addChild(coins);


		endUpdates();
	}

	public void SetCoins(int coinCount) {
		float margin = 0;
		string coinText = "Coins: +" + coinCount.ToString();
		coins.text = coinText;
		coins.pixelsFromTopLeft((int)((-score.localPosition.y + score.height) / UI.scaleFactor + margin), (int)((dialog.localPosition.x + (dialog.width - coins.width) * 0.5f) / UI.scaleFactor));
	}

	public void SetMainText(string text) {
		// Restores wrapping because Init and SetScore leave the shared font in no-wrap mode.
		futura19.lineWrapWidth = dialog.width * 0.9f / UI.scaleFactor;
		futura19.wrapMode = UITextLineWrapMode.MinimumLength;
		
		mainText.text = text;
		mainText.pixelsFromTopLeft((int)((-stars.localPosition.y + stars.height) / UI.scaleFactor), (int)((dialog.localPosition.x + (dialog.width - mainText.width) * 0.5f) / UI.scaleFactor));
	}

	public void SetScore(int scoreNum) {
		// The score is placed 5 unscaled pixels below the bottom of the track.
		float margin = 5;
		futura19.wrapMode = UITextLineWrapMode.None;
		score.text = "Score: +" + scoreNum;
		score.pixelsFromTopLeft((int)((-progressBck.localPosition.y + progressBck.height) / UI.scaleFactor + margin), (int)((dialog.localPosition.x + (dialog.width - score.width) * 0.5f) / UI.scaleFactor));
	}
}
