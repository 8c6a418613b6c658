/*
 * Owns one Giftiz button and keeps its image and visibility in step with the plugin status.
 * GetButton creates the button once from a toolkit and wires taps to the plugin. While the
 * component is enabled it listens to the notification center, and any message re-reads the status
 * to swap the image and hide or show the button. The nested button type merges that status-driven
 * hiding with the caller's own hidden setting.
 */
using UnityEngine;
using System;


public class GGUIGiftizButton : MonoBehaviour {

    /// <summary>
    /// The button is hidden when either the caller asked to hide it or the plugin status hides it.
    /// For example, caller false and giftizHidden true gives hidden true, and clearing giftizHidden
    /// later restores the caller's choice.
    /// </summary>
    public class GGGiftizButton : UIZoomButton {
        private bool giftizHidden_;
        private bool userHiddenPreference;

        public GGGiftizButton(UIToolkit manager, Rect frame, int depth, UIUVRect uvFrame) : base(manager, frame, depth, uvFrame, uvFrame){
        }

        public static GGGiftizButton create( UIToolkit manager, string filename ) {
            var textInfo = manager.textureInfoForFilename( filename );
            var rect = new Rect( 0, 0, textInfo.frame.width, textInfo.frame.height );
            var button = new GGGiftizButton( manager, rect, 1, textInfo.uvRect);
            return button;
        }

        public override void setSpriteImage (string filename)
        {
            base.setSpriteImage (filename);
            // The highlighted frame uses the same image, so a pressed button keeps showing the
            // current status image.
            highlightedUVframe = manager.uvRectForFilename (filename);
        }

        public virtual bool giftizHidden{
            get{ 
                return giftizHidden_; 
            }
            set{
                giftizHidden_ = value; 
                // The field is set before the stored caller preference is reapplied, because the
                // hidden setter reads giftizHidden to compute the final value.
                hidden = userHiddenPreference;
            }
        }

        public override bool hidden {
            get{ 
                return base.hidden; 
            }
            set{
                userHiddenPreference = value;
                base.hidden = userHiddenPreference || giftizHidden;
            }
        }
    }

    /// <summary>
    /// Returns null when no object named GiftizButton exists, or when that object lacks this
    /// component.
    /// </summary>
    public static GGUIGiftizButton FindInScene(){
        var go = GameObject.Find("GiftizButton");
        if (go != null)
            return go.GetComponent<GGUIGiftizButton>();

        return null;
    }

    private GGGiftizButton button;


    void OnDisable(){
        Debug.Log("OnDisable Giftiz");
        // Unsubscribing here mirrors OnEnable, so a disabled component stops reacting to messages.
        GGNotificationCenter.instance.onMessage -= OnMessage;
    }

    void OnEnable(){
        Debug.Log("OnEnable Giftiz");
        GGNotificationCenter.instance.onMessage += OnMessage;
    }

    public void OnMessage(string message){
        Debug.Log("GGUIGiftizButton messsage " + message);
        // Any message, whatever its text, triggers a reload.
        ReloadButton();
    }

    private void ReloadButton(){
        // Messages that arrive before GetButton has created the button are ignored.
        if (button == null)
            return;

        button.setSpriteImage( ImageNameForButton() );
        button.giftizHidden = ! IsButtonVisible();
    }

    public GGGiftizButton GetButton(UIToolkit toolkit){
        // The button is built only once; later calls return it whatever toolkit is passed.
        if (button != null)
            return button;

        var imageName = ImageNameForButton();
        button = GGGiftizButton.create(toolkit, imageName);
        button.onTouchUpInside  += delegate(UIButton obj) {
            GGGiftizPlugin.instance.ButtonClicked();
        };  
        button.giftizHidden = ! IsButtonVisible();
        return button;
    }

    private bool IsButtonVisible(){
        string status = GGGiftizPlugin.instance.GetButtonStatus();
        // Any status other than ButtonInvisible, including an unknown one, counts as visible.
        return status != GGGiftizPlugin.ButtonInvisible;
    }

    static System.Action<UIButton> bb;

    private string ImageNameForButton(){
        string status = GGGiftizPlugin.instance.GetButtonStatus();
        
        // Unrecognised statuses fall back to the plain logo, the same as ButtonNaked.
        if (status == GGGiftizPlugin.ButtonNaked)
            return "giftiz_logo_self.png";
        else if (status == GGGiftizPlugin.ButtonBadge)
            return "giftiz_logo_badge_self.png";
        else if (status == GGGiftizPlugin.ButtonWarning)
            return "giftiz_logo_warning_self.png";
        else
            return "giftiz_logo_self.png";
    }

	// Use this for initialization 
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
