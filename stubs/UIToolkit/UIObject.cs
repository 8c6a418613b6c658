// Replacement of the sprite UI toolkit's common base and containers: keeps layout and state, draws
// nothing. Screen pixels, origin top-left, x to the right, localPosition.y negative downward.
using System.Collections.Generic;
using UnityEngine;

// The order matters: Left/Top 0, Right/Bottom 1, Center 2 (see UIObject.frac).
public enum UIxAnchor { Left, Right, Center }
public enum UIyAnchor { Top, Bottom, Center }

// UIxAnchor/UIyAnchor: the object's own point that is placed; Origin*: where localPosition sits
// in the object; the rest is the parent edge and offset of the last pixelsFrom*/positionFrom* call.
public struct UIAnchorInfo {
	public UIObject ParentUIObject;
	public UIxAnchor UIxAnchor, OriginUIxAnchor;
	public UIyAnchor UIyAnchor, OriginUIyAnchor;
	internal UIxAnchor parentX;
	internal UIyAnchor parentY;
	internal float offsetX, offsetY;
	internal bool percent, placed;
}

public abstract class UIObject {
	protected float _width, _height;
	protected bool _hidden;
	UIAnchorInfo anchor;
	Vector3 scale_ = new Vector3(1, 1, 1);
	Color color_ = Color.white;

	public UIAnchorInfo anchorInfo { get { return anchor; } set { anchor = value; } }
	public UIObject parentUIObject { get; set; }
	public Vector3 localPosition { get; set; }
	public Vector3 localScale { get { return scale_; } set { scale_ = value; } }
	public Vector3 scale { get { return scale_; } set { scale_ = value; } }
	public virtual Color color { get { return color_; } set { color_ = value; } }
	public virtual float width { get { return _width * scale_.x; } }
	public virtual float height { get { return _height * scale_.y; } }
	public virtual bool hidden { get { return _hidden; } set { _hidden = value; } }

	// Positions are relative to the anchor parent, else the container, else the screen.
	UIObject parent { get { return anchor.ParentUIObject ?? parentUIObject; } }

	public Vector3 position {
		get { return parent == null ? localPosition : parent.position + localPosition; }
	}

	// Left and top edges on the screen in pixels, top measured downward.
	internal float left { get { return position.x - frac((int)anchor.OriginUIxAnchor) * width; } }
	internal float top { get { return -position.y - frac((int)anchor.OriginUIyAnchor) * height; } }

	// Shown when neither it nor a container above it is hidden.
	internal bool visible {
		get {
			for (UIObject o = this; o != null; o = o.parentUIObject) {
				if (o._hidden)
					return false;
			}
			return true;
		}
	}

	internal bool contains(float x, float y) {
		return x >= left && x <= left + width && y >= top && y <= top + height;
	}

	static float frac(int a) {
		return a == 0 ? 0f : a == 1 ? 1f : 0.5f;
	}

	// Moves localPosition to another point of the object; the object stays where it is.
	internal void moveOrigin(UIxAnchor x, UIyAnchor y) {
		float dx = (frac((int)x) - frac((int)anchor.OriginUIxAnchor)) * width;
		float dy = (frac((int)y) - frac((int)anchor.OriginUIyAnchor)) * height;
		anchor.OriginUIxAnchor = x;
		anchor.OriginUIyAnchor = y;
		localPosition += new Vector3(dx, -dy, 0);
	}

	void place(UIyAnchor parentY, UIxAnchor parentX, float dy, float dx, bool percent, UIyAnchor y, UIxAnchor x) {
		anchor.parentY = parentY;
		anchor.parentX = parentX;
		anchor.offsetY = dy;
		anchor.offsetX = dx;
		anchor.percent = percent;
		anchor.UIyAnchor = y;
		anchor.UIxAnchor = x;
		anchor.placed = true;
		refreshPosition();
	}

	// Puts the anchored point at the offset from the parent's edge (or centre) again.
	public void refreshPosition() {
		if (!anchor.placed)
			return;
		UIObject p = parent;
		float pw = p == null ? Screen.width : p.width, ph = p == null ? Screen.height : p.height;
		float dx = anchor.offsetX * (anchor.percent ? pw : UI.scaleFactor);
		float dy = anchor.offsetY * (anchor.percent ? ph : UI.scaleFactor);
		float x = (p == null ? 0 : p.left) + (anchor.parentX == UIxAnchor.Right ? pw - dx : frac((int)anchor.parentX) * pw + dx);
		float y = (p == null ? 0 : p.top) + (anchor.parentY == UIyAnchor.Bottom ? ph - dy : frac((int)anchor.parentY) * ph + dy);
		x += (frac((int)anchor.OriginUIxAnchor) - frac((int)anchor.UIxAnchor)) * width;
		y += (frac((int)anchor.OriginUIyAnchor) - frac((int)anchor.UIyAnchor)) * height;
		Vector3 pp = p == null ? Vector3.zero : p.position;
		localPosition = new Vector3(x - pp.x, -y - pp.y, localPosition.z);
	}

	public void pixelsFromTopLeft(float top, float left, UIyAnchor yAnchor = UIyAnchor.Top, UIxAnchor xAnchor = UIxAnchor.Left) {
		place(UIyAnchor.Top, UIxAnchor.Left, top, left, false, yAnchor, xAnchor);
	}

	public void pixelsFromTopRight(int top, int right, UIyAnchor yAnchor, UIxAnchor xAnchor) {
		place(UIyAnchor.Top, UIxAnchor.Right, top, right, false, yAnchor, xAnchor);
	}

	public void pixelsFromBottomLeft(int bottom, int left, UIyAnchor yAnchor, UIxAnchor xAnchor) {
		place(UIyAnchor.Bottom, UIxAnchor.Left, bottom, left, false, yAnchor, xAnchor);
	}

	public void pixelsFromBottomRight(int bottom, int right, UIyAnchor yAnchor, UIxAnchor xAnchor) {
		place(UIyAnchor.Bottom, UIxAnchor.Right, bottom, right, false, yAnchor, xAnchor);
	}

	public void pixelsFromCenter(int top, int left, UIyAnchor yAnchor = UIyAnchor.Center, UIxAnchor xAnchor = UIxAnchor.Center) {
		place(UIyAnchor.Center, UIxAnchor.Center, top, left, false, yAnchor, xAnchor);
	}

	// The positionFrom* offsets are fractions of the parent's size.
	public void positionFromBottomLeft(float bottom, float left, UIyAnchor yAnchor, UIxAnchor xAnchor) {
		place(UIyAnchor.Bottom, UIxAnchor.Left, bottom, left, true, yAnchor, xAnchor);
	}

	public void positionFromBottomRight(float bottom, float right, UIyAnchor yAnchor, UIxAnchor xAnchor) {
		place(UIyAnchor.Bottom, UIxAnchor.Right, bottom, right, true, yAnchor, xAnchor);
	}

	public void positionFromCenter(float top, float left) {
		place(UIyAnchor.Center, UIxAnchor.Center, top, left, true, UIyAnchor.Center, UIxAnchor.Center);
	}

	public void positionCenter() {
		positionFromCenter(0, 0);
	}
}

// A container: its sprites take it as parent, move with it and are hidden and shown with it.
public abstract class UIAbstractContainer : UIObject {
	public enum UILayoutType { AbsoluteLayout }

	protected List<UISprite> _children = new List<UISprite>();
	bool holdLayout;

	protected UIAbstractContainer(UILayoutType layoutType) {
	}

	public override bool hidden {
		get { return _hidden; }
		set {
			_hidden = value;
			foreach (UISprite child in _children)
				child.hidden = value;
		}
	}

	public virtual void addChild(params UISprite[] children) {
		foreach (UISprite child in children) {
			child.parentUIObject = this;
			_children.Add(child);
		}
		if (!holdLayout)
			layoutChildren();
	}

	public void beginUpdates() {
		holdLayout = true;
	}

	public virtual void endUpdates() {
		holdLayout = false;
		layoutChildren();
	}

	// Absolute layout: each child is put back where its last pixelsFrom*/positionFrom* call said.
	protected virtual void layoutChildren() {
		foreach (UISprite child in _children)
			child.refreshPosition();
	}
}
