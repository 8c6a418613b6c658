using UnityEngine;

/// <summary>
/// Wind gauge: an arrow that points the way the wind blows and its speed beside it.
/// </summary>
public class WindGaugeLayer : LayerBase
{
	UISprite arrow;
	UITextInstance speed;
	float padding;

	public void Init(UIToolkit sprites2, UIText font)
	{
		padding = 5 * UI.scaleFactor;
		beginUpdates();
		arrow = sprites2.addSprite("wind-arrow-right.png", 0, 0);
		arrow.pixelsFromTopLeft(0, 0);
		addChild(arrow);
		speed = font.addTextInstance("0.0", 0, 0);
		addChild(speed);
		SetWindSpeed(0, Color.white);
		endUpdates();
	}

	/// <summary>
	/// A negative speed blows to the left; the text shows the size only.
	/// </summary>
	public void SetWindSpeed(float windSpeed, Color color)
	{
		arrow.setSpriteImage(windSpeed < 0 ? "wind-arrow-left.png" : "wind-arrow-right.png");
		arrow.color = color;
		speed.text = Mathf.Abs(windSpeed).ToString("0.0");
		speed.color = color;
		// The text sits right of the arrow, centred on it.
		speed.pixelsFromTopLeft((int)((-arrow.localPosition.y + (arrow.height - speed.height) * 0.5f) / UI.scaleFactor), (int)((arrow.localPosition.x + arrow.width + padding) / UI.scaleFactor));
	}
}
