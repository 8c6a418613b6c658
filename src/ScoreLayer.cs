/*
 * Builds the end-of-match screen: two flags side by side, the result text above them, each score
 * under its flag and a continue prompt lower down. init must run before setScore, which rewrites
 * the texts and re-centres them because their widths change.
 */
using UnityEngine;

public class ScoreLayer : LayerBase
{
	public ScoreLayer()
	{

	}
	
	UITextInstance continueText;
	UITextInstance resultText;
	UITextInstance scoreOneText;
	UITextInstance scoreTwoText;
	UISprite flagOne;
	UISprite flagTwo;
	float paddingy;
	string winner;
	int score1, score2;
	
	public void init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts, UIText futura19, int flag1, int flag2)
	{
		// Offsets are computed in screen pixels and divided by UI.scaleFactor before being passed
		// to pixelsFromTopLeft; padding is the gap from the screen centre to each flag.
		float padding = 10*UI.scaleFactor;
		flagOne = sprites.addSprite(GameConstants.Instance.FlagFilename(flag1));
		flagOne.pixelsFromTopLeft(Screen.height/3/UI.scaleFactor, (int)(Screen.width/2-flagOne.width-padding)/UI.scaleFactor);
		addChild (flagOne);
		flagTwo = sprites.addSprite(GameConstants.Instance.FlagFilename(flag2));
		// Takes its top from flag one's negated localPosition.y, so both flags share a row.
		flagTwo.pixelsFromTopLeft((int)(-flagOne.localPosition.y/UI.scaleFactor), (int)((Screen.width/2+padding)/UI.scaleFactor));
		addChild (flagTwo);
		paddingy = 5*UI.scaleFactor;
		resultText = futura19.addTextInstance("You win");
		// Centred horizontally and placed the text height plus 6 paddings above the flags.
		resultText.pixelsFromTopLeft((int)((-flagOne.localPosition.y-resultText.height-6*paddingy)/UI.scaleFactor), (int)((Screen.width-resultText.width)*0.5f/UI.scaleFactor));
		addChild (resultText);
		scoreOneText = futura19.addTextInstance("0");
		// Centred under its flag: x = flag x + (flag width - text width)/2, so a 100-wide flag
		// with 20-wide text gives an offset of 40.
		scoreOneText.pixelsFromTopLeft ((int)((-flagOne.localPosition.y+flagOne.height+paddingy)/UI.scaleFactor), (int)((flagOne.localPosition.x+(flagOne.width-scoreOneText.width)*0.5f)/UI.scaleFactor));
		addChild (scoreOneText);
		scoreTwoText = futura19.addTextInstance("0");
		scoreTwoText.pixelsFromTopLeft ((int)((-flagTwo.localPosition.y+flagTwo.height+paddingy)/UI.scaleFactor), (int)((flagTwo.localPosition.x+(flagTwo.width-scoreTwoText.width)*0.5f)/UI.scaleFactor));
		addChild (scoreTwoText);
		
		continueText = futura19.addTextInstance("Touch to continue...");
		continueText.pixelsFromTopLeft(Screen.height*2/3/UI.scaleFactor, (int)((Screen.width-continueText.width)*0.5f/UI.scaleFactor));
		addChild (continueText);
	}
	
	public void setScore(int scoreOne, int scoreTwo)
	{
		// A tie counts as a loss: 3 to 3 shows "You lost!".
		if (scoreOne>scoreTwo)
		{
			winner = "You won!";
		} else
		{
			winner = "You lost!";
		}
		resultText.text = winner;
		// Repositioned because the new text width changes the centring.
		resultText.pixelsFromTopLeft((int)((-flagOne.localPosition.y-resultText.height-6*paddingy)/UI.scaleFactor), (int)((Screen.width-resultText.width)*0.5f/UI.scaleFactor));
		scoreOneText.text = scoreOne.ToString();
		scoreTwoText.text = scoreTwo.ToString();
		scoreOneText.pixelsFromTopLeft((int)((-flagOne.localPosition.y+flagOne.height+paddingy)/UI.scaleFactor), (int)((flagOne.localPosition.x+(flagOne.width-scoreOneText.width)*0.5f)/UI.scaleFactor));
		scoreTwoText.pixelsFromTopLeft ((int)((-flagTwo.localPosition.y+flagTwo.height+paddingy)/UI.scaleFactor), (int)((flagTwo.localPosition.x+(flagTwo.width-scoreTwoText.width)*0.5f)/UI.scaleFactor));
	}
}
