using UnityEngine;

/// <summary>
/// A zoom button that can tell whether a finger is on it.
/// </summary>
public class GGZoomButton : UIZoomButton
{
	public GGZoomButton(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame, UIUVRect highlightedUVframe) : base(manager, frame, depth, uvFrame, highlightedUVframe)
	{
	}

	public static new GGZoomButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth = 1)
	{
		UITextureInfo info = manager.textureInfoForFilename(filename);
		Rect frame = new Rect(xPos, yPos, info.frame.width, info.frame.height);
		return new GGZoomButton(manager, frame, depth, info.uvRect, manager.uvRectForFilename(highlightedFilename));
	}

	/// <summary>
	/// True from a press on the button until its release.
	/// </summary>
	public bool isFingerTouching
	{
		get { return highlighted; }
	}
}
