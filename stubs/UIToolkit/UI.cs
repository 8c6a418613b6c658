// Replacement of the sprite UI toolkit's UI class: the scale factor, the registry of live sprites
// and texts, the running animations and the touches. It draws nothing; Listing() tells the host
// what would be shown.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UI {
	public static float scaleFactor = 1;
	internal static List<UIObject> objects = new List<UIObject>();
	internal static List<UIAnimation> animations = new List<UIAnimation>();
	static UIButton touched;

	static UI() {
		Host.beforeUpdate += frame;
	}

	internal static void clear() {
		objects.Clear();
		animations.Clear();
		touched = null;
	}

	// Each frame: animations step, then a press highlights the front-most button under the mouse
	// and a release inside that same button raises its onTouchUpInside.
	static void frame() {
		float now = Time.realtimeSinceStartup;
		for (int i = 0; i < animations.Count; i++) {
			if (animations[i].step(now))
				animations.RemoveAt(i--);
		}
		float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
		if (Input.GetMouseButtonDown(0)) {
			touched = buttonAt(x, y, null);
			if (touched != null)
				touched.touchBegan();
		}
		if (Input.GetMouseButtonUp(0) && touched != null) {
			UIButton button = touched;
			touched = null;
			button.touchEnded(button.visible && button.contains(x, y));
		}
	}

	// The front-most visible button under the point (or showing the image): smaller depth is
	// nearer, and of equal depths the one created last.
	static UIButton buttonAt(float x, float y, string image) {
		UIButton best = null;
		foreach (UIObject o in objects) {
			UIButton b = o as UIButton;
			if (b == null || !b.visible || (image == null ? !b.contains(x, y) : b.image != image))
				continue;
			if (best == null || b.depth <= best.depth)
				best = b;
		}
		return best;
	}

	// One line per visible sprite, button and non-empty text; x, y is the top-left corner in
	// screen pixels, y down from the top of the screen.
	public static List<string> Listing() {
		List<string> lines = new List<string>();
		foreach (UIObject o in objects) {
			UITextInstance t = o as UITextInstance;
			if (!o.visible || (t != null && t.text == ""))
				continue;
			string what = t != null ? "text \"" + t.text + "\"" : (o is UIButton ? "button " : "sprite ") + ((UISprite)o).image;
			lines.Add(what + " x=" + number(o.left) + " y=" + number(o.top) + " w=" + number(o.width) + " h=" + number(o.height) + " alpha=" + number(o.color.a));
		}
		return lines;
	}

	// The centre of the front-most visible button showing the image, in Input.mousePosition
	// coordinates (origin bottom-left).
	public static bool ButtonCenter(string image, out Vector2 mouse) {
		UIButton b = buttonAt(0, 0, image);
		mouse = b == null ? new Vector2(0, 0) : new Vector2(b.left + b.width * 0.5f, Screen.height - b.top - b.height * 0.5f);
		return b != null;
	}

	// Two decimals at most; adding 0 turns -0 into 0.
	static string number(float f) {
		return ((float)System.Math.Round(f, 2) + 0f).ToString(CultureInfo.InvariantCulture);
	}
}
