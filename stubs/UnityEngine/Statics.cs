// Stand-in for the Unity engine's static services: Time, Input, Screen, Application and Debug. The host
// (Host.cs) sets the input, the frame times and the screen; nothing here opens a window, a browser or
// the network.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		internal static double t, real;
		public static float timeScale = 1;
		// The frame's length × timeScale.
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)t; } }
		// Runs on while timeScale is 0.
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { Escape = 27 }

	// Mouse in pixels, origin bottom left; the down/up flags hold for the one frame of the change.
	public static class Input {
		internal static Vector3 nextPos, pos;
		internal static bool nextHeld, held, wasHeld;
		internal static List<KeyCode> nextKeys = new List<KeyCode>(), keys = new List<KeyCode>();
		public static Vector3 mousePosition { get { return pos; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		internal static void Apply() {
			wasHeld = held;
			held = nextHeld;
			pos = nextPos;
			keys = nextKeys;
			nextKeys = new List<KeyCode>();
		}
		internal static void EndFrame() {
			wasHeld = held;
			keys.Clear();
		}
	}

	public static class Screen {
		public static int width = 960, height = 640;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		internal static string pending;
		// Set by the host: one folder of saved files.
		public static string persistentDataPath = System.IO.Path.GetTempPath();
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string bundleIdentifier { get { return "com.example.archery"; } }

		// As in the engine, the level changes at the end of the frame.
		public static void LoadLevel(string name) { pending = name; }
		public static void LoadLevel(int index) { pending = Host.SceneName(index); }
		public static void Quit() { Host.quit = true; }
		// No browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
