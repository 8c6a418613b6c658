/*
 * Builds a modal dialog with a centred background sprite, a wrapped text block and several
 * buttons, and shows only the buttons that belong to the chosen Style. Init must run first: it
 * creates and places every button and wires each one to raise onDialogDone with true or false.
 * SetStyle chooses which buttons are visible. The hidden override applies the current style again
 * each time the layer is shown, so the style decides which buttons appear.
 */
using UnityEngine;

public class DialogLayer : LayerBase
{
	public delegate void DialogDoneDelegate(bool success);

	public enum Style
	{
		YesNo = 0,
		Ok = 1,
		Play = 2,
		SocialSignInYesNo = 3,
	}

	public DialogLayer.Style dialogStyle;
    UIButton yes;
    UIButton ok;
    UIButton cancel;
    UISprite dialog;
    UIButton play;
	UIButton socialYes;
	
	UITextInstance text;
    int z = -1;

	public event DialogDoneDelegate onDialogDone;

	public int data { get; set; }
	
	public void Init(UIToolkit fontsToolkit, UIToolkit sprites, UIText font, DialogLayer.Style dialogStyle)
	{
		dialog = sprites.addSprite("dialog.png",0,0, z);
		dialog.positionCenter();
        this.dialogStyle = dialogStyle;

        if (font == null) {
            font = new UIText(fontsToolkit, "futura-19", "futura-19.png");
        }
		
		float padding = 15;
		// Text wraps at 90% of the dialog width, and the left inset below is 5%, which leaves an
		// equal margin on each side.
		font.lineWrapWidth = dialog.width*0.9f/UI.scaleFactor;
        font.wrapMode = UITextLineWrapMode.MinimumLength;
		Color textColor = new Color(67.0f/255.0f, 70.0f/255.0f, 54.0f/255.0f);
		text = font.addTextInstance("", 0, 0, 1f, z-1, textColor, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
		
		text.pixelsFromTopLeft( (int)((-dialog.localPosition.y/UI.scaleFactor) + padding), (int)((dialog.localPosition.x+dialog.width*0.05f)/UI.scaleFactor));
		this.addChild(text);
		
		
		cancel = UIZoomButton.create(sprites, "cancel-button.png", "cancel-button.png", 0, 0, z);
		cancel.pixelsFromCenter( 60, -75);
        cancel.onTouchUpInside += (a) => {
            onDialogDone(false);
        };
		
		yes = UIZoomButton.create(sprites, "ok-button.png", "ok-button.png", 0, 0, z);
		yes.pixelsFromCenter( 60, 50);
        yes.onTouchUpInside += (a) =>
        {
            onDialogDone(true);
        };

		// This button sits in the same spot as yes; SetStyle shows yes only for YesNo and
		// socialYes only for SocialSignInYesNo, so they never overlap on screen.
		socialYes = GGZoomButton.create(sprites, "google-sign-in.png", "google-sign-in.png", 0, 0, z);
		socialYes.pixelsFromCenter( 60, 50);
		socialYes.hidden = true;
		this.addChild(socialYes);
		socialYes.onTouchUpInside += (a) =>
		{
			onDialogDone(true);
		};

        ok = UIZoomButton.create(sprites, "ok-button.png", "ok-button.png", 0, 0, z);
        ok.pixelsFromTopLeft( (int)(((-dialog.localPosition.y + dialog.height - ok.height) / UI.scaleFactor) - padding), (int)((dialog.localPosition.x+(dialog.width-ok.width)*0.5f) /UI.scaleFactor));
        ok.onTouchUpInside += (a) => {
            // When nothing is subscribed, the Ok button just hides the dialog, so it works as a
            // plain notice.
            if (onDialogDone != null) {
                onDialogDone(true);
            } else {
                this.hidden = true;
            }
        };
        ok.hidden = true;

        play = UIZoomButton.create(sprites, "dialog-play-button.png", "dialog-play-button.png", 0, 0, z);
        play.pixelsFromTopLeft((int)(((-dialog.localPosition.y + dialog.height - play.height) / UI.scaleFactor) - padding), (int)((dialog.localPosition.x + (dialog.width - play.width) * 0.5f) / UI.scaleFactor));
        play.onTouchUpInside += (a) =>
        {
            if (onDialogDone != null)
            {
                onDialogDone(false);
            }
            else
            {
                this.hidden = true;
            }
        };
        play.hidden = true;

        this.addChild(dialog, yes, cancel, ok, play);
	}
	
	public void SetStyle(DialogLayer.Style style)
	{
        dialogStyle = style;
		// YesNo shows yes and cancel, and SocialSignInYesNo shows socialYes and cancel; Ok and
		// Play each show only their own button.
		yes.hidden = style != DialogLayer.Style.YesNo;
		cancel.hidden = (style != DialogLayer.Style.YesNo) && (style != DialogLayer.Style.SocialSignInYesNo);
		ok.hidden = style != DialogLayer.Style.Ok;
        play.hidden = style != DialogLayer.Style.Play;
		socialYes.hidden = style != DialogLayer.Style.SocialSignInYesNo;
	}
	
	public void SetText(string newText)
	{
		text.text = newText;
	}
	
	public bool isMouseInDialog()
	{
		Vector3 mousePos = Input.mousePosition;
		Vector3 dialogPos = dialog.localPosition;
		// Input.mousePosition counts y upward from the bottom, so the screen height is added to
		// turn the dialog's top edge into that system; for example, localPosition.y -200 on a
		// 768-pixel screen gives a top edge of 568.
		dialogPos.y = Screen.height + dialogPos.y;
		
		Debug.Log ("Dialog " + dialogPos + " mouse " + mousePos);
		
		return (mousePos.x>=dialogPos.x && mousePos.x <= dialogPos.x+dialog.width
				&& mousePos.y <= dialogPos.y && mousePos.y >= dialogPos.y-dialog.height);
	}
	
	public void ShowOkWithText(string text)
	{
		SetText(text);
		// Setting hidden to false applies the old style again through the setter, so SetStyle must
		// come after it for Ok to take effect.
		hidden = false;
		SetStyle(DialogLayer.Style.Ok);
	}
	
	public void ShowYesNoWithText(string text)
	{
		SetText(text);
		hidden = false;
		SetStyle(DialogLayer.Style.YesNo);
	}

    public override bool hidden
    {
        get { return base.hidden; }
        set
        {
            // LayerBase restores the children's saved visibility here, and SetStyle runs
            // afterwards so the style's button set overrides those restored flags.
            base.hidden = value;
            if (!value) {
                SetStyle(dialogStyle);
            }
        }
    }
}
