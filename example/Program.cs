/*
 * Reads a data folder and scene name from the arguments, makes the folder the persistent data
 * path, registers the code-built scenes and loads the chosen one. Each input line is split into
 * words and handed to Run; an accepted command is followed by one frame, and a rejected one prints
 * the usage line. The static mouse fields carry the pointer between commands, so release reuses
 * the last position and move keeps the button held or up.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The host: builds a scene, runs it at 30 frames a second of game time and plays the typed
// commands, one a line, until the input ends or the game quits.
class Program
{
	const string usage = "commands: wait SECONDS | tap IMAGE | tap X Y | press X Y | move X Y | release | key escape | pause | resume | show";
	static float mouseX, mouseY;
	static bool mouseDown;

	static void Main(string[] args)
	{
		string scene = "MenuScene";
		string data = Environment.GetEnvironmentVariable("ARCHERY_DATA");
		// "--data" takes the next argument; any other argument sets the scene, and the last one
		// wins. A trailing "--data" with nothing after it becomes the scene name.
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else
				scene = args[i];
		}
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Directory.GetCurrentDirectory(), "archery-data");
		// Creates the folder if it is missing, so later saves have somewhere to go.
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;

		Scenes.Register();
		Host.LoadLevel(scene);
		// Runs the loaded scene once before the first command is read.
		Frames(1);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			string[] w = line.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (Run(w))
				Frames(1);
			else
				Console.WriteLine(usage);
		}
	}

	static bool Run(string[] w)
	{
		float x, y;
		// Keys on the verb plus the word count: "tap Play" gives "tap2" and "tap 10 20" gives
		// "tap3". A wrong count matches no case and falls through to false.
		switch (w[0] + w.Length) {
		case "wait2":
			if (!float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
				return false;
			// Rounds to whole frames: "wait 1.5" gives 45 frames and "wait 0.01" gives none.
			Frames((int)Math.Round(x * 30));
			return true;
		case "tap2":
			Vector2 m;
			if (!UI.ButtonCenter(w[1], out m)) {
				Console.WriteLine("no button shows " + w[1]);
				// Returns true so that no usage is printed; a frame still runs.
				return true;
			}
			Tap(m.x, m.y);
			return true;
		case "tap3":
		case "press3":
		case "move3":
			if (!float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
			    !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return false;
			// typed with the origin at the top-left, as show prints them
			y = Screen.height - y;
			if (w[0] == "tap")
				Tap(x, y);
			else
				Mouse(x, y, w[0] == "press" || mouseDown);
			return true;
		case "release1":
			Mouse(mouseX, mouseY, false);
			return true;
		case "key2":
			if (w[1] != "escape")
				return false;
			Host.PressKey(KeyCode.Escape);
			return true;
		case "pause1":
		case "resume1":
			Host.SendApplicationPause(w[0] == "pause");
			return true;
		case "show1":
			Show();
			return true;
		}
		return false;
	}

	static void Mouse(float x, float y, bool down)
	{
		mouseX = x;
		mouseY = y;
		mouseDown = down;
		Host.SetMouse(x, y, down);
	}

	// press in one frame, release in the next, then a few frames for what the tap starts
	static void Tap(float x, float y)
	{
		Mouse(x, y, true);
		Frames(1);
		Mouse(x, y, false);
		Frames(3);
	}

	static void Frames(int n)
	{
		// Stops early once the game has quit.
		for (int i = 0; i < n && !Host.quit; i++)
			Host.Frame(1 / 30f);
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (string s in UI.Listing())
			Console.WriteLine(s);
		if (Application.loadedLevelName != "MapScene")
			return;
		// the map's 3D buttons, where they are on the screen (origin top-left)
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		foreach (GameObject o in Host.Objects()) {
			ButtonBase b = o.GetComponent<ButtonBase>();
			if (b == null)
				continue;
			Vector3 p = cam.WorldToScreenPoint(o.transform.position);
			// y is flipped to a top-left origin so the printed numbers can be typed back into tap
			// X Y.
			string pos = " x=" + Math.Round(p.x) + " y=" + Math.Round(Screen.height - p.y);
			StageButton s = b as StageButton;
			if (s == null) {
				Console.WriteLine("in-progress " + o.name + pos);
				continue;
			}
			Vector2 offset = s.renderer.material.GetTextureOffset("_MainTex");
			// The star count comes from the texture offset: an offset of (0.5, 0.25) gives 1 + 1 =
			// 2.
			Console.WriteLine("stage " + o.name + pos + (stageActive(s) ? " active" : " locked") + " stars=" + (int)(offset.x * 2 + offset.y * 4));
		}
	}

	static bool stageActive(StageButton s)
	{
		// The field is private, so it is read by reflection.
		return (bool)typeof(StageButton).GetField("isStageActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s);
	}
}
