// Replacement of the sprite UI toolkit's sprites, buttons and toolkit component: keeps layout and
// state, draws nothing. There is no atlas: every image is a blank 128x128 placeholder, and a
// UIUVRect only names the image shown.
using System;
using UnityEngine;

public struct UIUVRect {
	internal string image;
}

public struct UITextureInfo {
	public Rect frame;
	public Vector2 sourceSize;
	public UIUVRect uvRect;
}

public class UIToolkit : MonoBehaviour {
	internal const float imageSize = 128;

	public UISprite addSprite(string name, int xPos = 0, int yPos = 0, int depth = 1) {
		return new UISprite(this, new Rect(xPos, yPos, imageSize, imageSize), depth, uvRectForFilename(name));
	}

	public UITextureInfo textureInfoForFilename(string filename) {
		UITextureInfo info = new UITextureInfo();
		info.frame = new Rect(0, 0, imageSize, imageSize);
		info.sourceSize = new Vector2(imageSize, imageSize);
		info.uvRect = uvRectForFilename(filename);
		return info;
	}

	public UIUVRect uvRectForFilename(string filename) {
		UIUVRect uv = new UIUVRect();
		uv.image = filename;
		return uv;
	}

	// A level load destroys the toolkits; the scene's sprites, texts and animations go with them.
	void OnDisable() {
		UI.clear();
	}
}

public class UISprite : UIObject {
	public UIToolkit manager;
	internal int depth;
	UIUVRect uv;

	// frame: top-left in pixels from the screen's top-left, and size.
	public UISprite(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame) {
		this.manager = manager;
		this.depth = depth;
		uv = uvFrame;
		_width = frame.width;
		_height = frame.height;
		localPosition = new Vector3(frame.x, -frame.y, depth);
		UI.objects.Add(this);
	}

	public UIUVRect uvFrame { get { return uv; } set { uv = value; } }

	internal virtual string image { get { return uv.image; } }

	// The origin moves to the centre; the sprite stays where it is.
	public virtual void centerize() {
		moveOrigin(UIxAnchor.Center, UIyAnchor.Center);
	}

	public void setSize(float width, float height) {
		_width = width;
		_height = height;
	}

	public virtual void setSpriteImage(string filename) {
		uv = manager.uvRectForFilename(filename);
	}
}

public class UIButton : UISprite {
	public UIUVRect highlightedUVframe;
	public event Action<UIButton> onTouchUpInside;
	// True from a press on the button until the release.
	protected bool highlighted;

	public UIButton(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe) : base(manager, frame, depth, uvFrame) {
		this.highlightedUVframe = highlightedUVframe;
	}

	internal override string image {
		get { return highlighted && highlightedUVframe.image != null ? highlightedUVframe.image : base.image; }
	}

	internal void touchBegan() {
		highlighted = true;
	}

	internal void touchEnded(bool inside) {
		highlighted = false;
		if (inside && onTouchUpInside != null)
			onTouchUpInside(this);
	}
}

// A button whose origin is its centre from creation.
public class UIZoomButton : UIButton {
	public UIZoomButton(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe) : base(manager, frame, depth, uvFrame, highlightedUVframe) {
		moveOrigin(UIxAnchor.Center, UIyAnchor.Center);
	}

	public static UIZoomButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth = 1) {
		Rect frame = new Rect(xPos, yPos, UIToolkit.imageSize, UIToolkit.imageSize);
		return new UIZoomButton(manager, frame, depth, manager.uvRectForFilename(filename), manager.uvRectForFilename(highlightedFilename));
	}
}

public class UIProgressBar : UISprite {
	public bool resizeTextureOnChange;
	float value_;

	UIProgressBar(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame) : base(manager, frame, depth, uvFrame) {
	}

	public static UIProgressBar create(UIToolkit manager, string barFilename, int xPos, int yPos, bool rightToLeft = false, int depth = 1) {
		return new UIProgressBar(manager, new Rect(xPos, yPos, UIToolkit.imageSize, UIToolkit.imageSize), depth, manager.uvRectForFilename(barFilename));
	}

	public float value {
		get { return value_; }
		set { value_ = Mathf.Clamp01(value); }
	}

	// With resizeTextureOnChange the bar is as wide as its value says.
	public override float width {
		get { return resizeTextureOnChange ? base.width * value_ : base.width; }
	}
}
