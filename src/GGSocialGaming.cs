/*
 * Base social gaming service whose lazy instance is the Android subclass. Its defaults report
 * signed in and ignore unlock, display, sign-in and sign-out calls.
 */
using UnityEngine;

public class GGSocialGaming {
    protected static GGSocialGaming instance_;
    public static GGSocialGaming instance{
        get{
            if (instance_ == null)
                instance_ = new GGSocialGamingAndroid();
            return instance_;
        }
    }
    
    public const string GGSocialGamingSignInSuccessNotification = "GGGooglePlayServices.onSignInSucceeded";

    public virtual bool isSignedIn(){
        return true;
    }

    public virtual void unlockAchievement(string achivement){
    }

    public virtual void displayAchivements(){
    }

    public virtual void signIn(){
    }

    public virtual void signOut(){
    }
}
