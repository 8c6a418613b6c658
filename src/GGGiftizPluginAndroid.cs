/*
 * Forwards Giftiz button status, clicks and mission completion to a Java singleton on Android. On
 * other platforms each call returns the base default or does nothing.
 */
using UnityEngine;

public class GGGiftizPluginAndroid : GGGiftizPlugin
{
    private AndroidJavaObject javaInstance;

    public GGGiftizPluginAndroid(){
        if (Application.platform != RuntimePlatform.Android)
            return;

        // The class wrapper is disposed right after use; only the returned Java object is kept.
        // Off Android, javaInstance stays null, so every method checks the platform before
        // touching it.
        using (var pluginClass = new AndroidJavaClass("com.oblador.unityutil.GGGiftizPlugin")){
           javaInstance = pluginClass.CallStatic<AndroidJavaObject>("instance");
        }

    }

    public static string ButtonInvisible { get { return "ButtonInvisible"; } }
    public static string ButtonBadge     { get { return "ButtonBadge"; } }
    public static string ButtonNaked     { get { return "ButtonNaked"; } }
    public static string ButtonWarning   { get { return "ButtonWarning"; } }

    /// <summary>
    /// This static instance yields a plain GGGiftizPlugin, while GGGiftizPlugin.instance is the one
    /// that yields this subclass.
    /// </summary>
    static GGGiftizPlugin instance_;
    public static GGGiftizPlugin instance{
        get{
            if (instance_ == null)
                instance_ = new GGGiftizPlugin();
            return instance_;
        }
    }

    public override string GetButtonStatus () {
        if (Application.platform != RuntimePlatform.Android)
            return GGGiftizPlugin.ButtonNaked;

        return javaInstance.Call<string>("getButtonStatus");
    }
    
    public override void ButtonClicked () {
        if (Application.platform != RuntimePlatform.Android)
            return;

        javaInstance.Call("buttonClicked");
    }

    public override void MissionComplete () {
        if (Application.platform != RuntimePlatform.Android)
            return;

        javaInstance.Call("missionComplete");
    }

    /// <summary>
    /// Releases the held Java reference; the plugin calls must not be made on this object
    /// afterwards.
    /// </summary>
    public void Dispose(){
        if (Application.platform != RuntimePlatform.Android)
            return;

        javaInstance.Dispose();
    }
}
