/// <summary>
/// Passes the native side's messages on to the game. The native side calls OnNotification.
/// </summary>
public class GGNotificationCenter {

	public delegate void OnMessageDelegate(string message);
	public event OnMessageDelegate onMessage;

	static GGNotificationCenter instance_;

	public static GGNotificationCenter instance {
		get {
			if (instance_ == null)
				instance_ = new GGNotificationCenter();
			return instance_;
		}
	}

	public void OnNotification(string message) {
		if (onMessage != null)
			onMessage(message);
	}
}
