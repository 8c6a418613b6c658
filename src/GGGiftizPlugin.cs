/*
 * Base for the Giftiz plugin: it defines the button status strings and gives no-op defaults. Its
 * lazy instance is the Android subclass, which falls back to these defaults when not running on
 * Android.
 */
using UnityEngine;

public class GGGiftizPlugin  {
    
    public static string ButtonInvisible { get { return "ButtonInvisible"; } }
    public static string ButtonBadge     { get { return "ButtonBadge"; } }
    public static string ButtonNaked     { get { return "ButtonNaked"; } }
    public static string ButtonWarning   { get { return "ButtonWarning"; } }
    

    static GGGiftizPlugin instance_;
    public static GGGiftizPlugin instance{
        get{
            if (instance_ == null)
                instance_ = new GGGiftizPluginAndroid();
            return instance_;
        }
    }

    /// <summary>
    /// The default status shows the plain button.
    /// </summary>
    public virtual string GetButtonStatus () {
        return GGGiftizPlugin.ButtonNaked;
    }

    public virtual void ButtonClicked () {
    }

    public virtual void MissionComplete () {
    }

}
