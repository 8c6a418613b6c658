// Replacement of the sprite UI toolkit's bitmap-font texts: keeps text, layout and state, draws
// nothing. No font files: a font named like "futura-19" has lines 19 px high and a fixed advance of
// half that per character.
using UnityEngine;

// Same order as UIxAnchor: an aligned text keeps its left, right or centre where it is.
public enum UITextAlignMode { Left, Right, Center }
public enum UITextVerticalAlignMode { Top }
public enum UITextLineWrapMode { None, MinimumLength }

public class UIText {
	public float lineWrapWidth;
	public UITextLineWrapMode wrapMode;
	internal float size = 16;

	public UIText(UIToolkit manager, string fontFilename, string textureFilename) {
		int n;
		if (int.TryParse(fontFilename.Substring(fontFilename.LastIndexOf('-') + 1), out n))
			size = n;
	}

	public UITextInstance addTextInstance(string text, float xPos = 0, float yPos = 0) {
		return addTextInstance(text, xPos, yPos, 1f, 1, Color.white);
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode = UITextAlignMode.Left, UITextVerticalAlignMode verticalAlignMode = UITextVerticalAlignMode.Top) {
		UITextInstance t = new UITextInstance(this, scale);
		t.localPosition = new Vector3(xPos, -yPos, depth);
		t.color = color;
		t.alignMode = alignMode;
		t.text = text;
		return t;
	}
}

public class UITextInstance : UIObject {
	UIText font;
	float textScale;
	string text_ = "";
	UITextAlignMode align;

	internal UITextInstance(UIText font, float scale) {
		this.font = font;
		textScale = scale;
		UI.objects.Add(this);
	}

	public UITextAlignMode alignMode {
		get { return align; }
		set {
			align = value;
			moveOrigin((UIxAnchor)value, UIyAnchor.Top);
		}
	}

	// Setting the text measures it; with MinimumLength the font's lineWrapWidth at that moment
	// breaks lines between words (a longer word keeps a line of its own).
	public string text {
		get { return text_; }
		set {
			text_ = value ?? "";
			float advance = font.size * 0.5f * textScale;
			float wrap = font.wrapMode == UITextLineWrapMode.MinimumLength ? font.lineWrapWidth * UI.scaleFactor : 0;
			int lines = 0, longest = 0;
			foreach (string paragraph in text_.Split('\n')) {
				int length = 0;
				lines++;
				foreach (string word in paragraph.Split(' ')) {
					int joined = length == 0 ? word.Length : length + 1 + word.Length;
					if (wrap > 0 && length > 0 && joined * advance > wrap) {
						longest = Mathf.Max(longest, length);
						lines++;
						length = word.Length;
					} else {
						length = joined;
					}
				}
				longest = Mathf.Max(longest, length);
			}
			_width = longest * advance;
			_height = lines * font.size * textScale;
		}
	}
}
