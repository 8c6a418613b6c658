using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh: a new folder of saved files, no live objects, no singletons.
public abstract class GameTest : IDisposable {
	static bool registered;
	string dir;
	StringWriter output = new StringWriter();
	TextWriter console = Console.Out;

	protected GameTest() {
		if (!registered) {
			Scenes.Register();
			registered = true;
		}
		foreach (GameObject g in Host.Objects()) {
			if (g.transform.parent == null)
				UnityEngine.Object.Destroy(g);
		}
		dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		typeof(Application).GetField("pending", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.quit = false;
		Host.SetMouse(0, 0, false);
		Time.timeScale = 1;
		UnityEngine.Random.seed = 7;
		Reload();
		CareerMain.InitParams = CareerMain.CarrerMainParims.Default();
		MatchController.InitParameters = MatchController.MatchParameters.CreateDefault();
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		Directory.Delete(dir, true);
	}

	// Forgets every singleton (and the once-a-run tutorial flag), so the next use reads the saved files.
	protected static void Reload() {
		foreach (Type t in typeof(CareerMain).Assembly.GetTypes()) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsLiteral || f.IsInitOnly)
					continue;
				if (f.Name.Trim('_') == "instance")
					f.SetValue(null, null);
				else if (f.FieldType == typeof(bool))
					f.SetValue(null, false);
			}
		}
	}

	protected string Printed { get { return output.ToString(); } }

	protected static PlayerModel Player { get { return PlayerSettings.instance.Model; } }

	protected static void Load(string scene) {
		Host.LoadLevel(scene);
	}

	protected static string Scene { get { return Application.loadedLevelName; } }

	protected static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 30) && !Host.quit; i++)
			Host.Frame(1 / 30f);
	}

	// Press in one frame, release in the next, then a few frames for what the tap starts.
	protected static void TapAt(float x, float y) {
		Host.SetMouse(x, y, true);
		Run(1 / 30f);
		Host.SetMouse(x, y, false);
		Run(0.1f);
	}

	protected static void Tap(string image) {
		Vector2 m;
		Assert.True(UI.ButtonCenter(image, out m), "no button shows " + image);
		TapAt(m.x, m.y);
	}

	// A 3D object of the map, tapped where the camera shows it.
	protected static void TapObject(string name) {
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		Vector3 p = cam.WorldToScreenPoint(GameObject.Find(name).transform.position);
		TapAt(p.x, p.y);
	}

	protected static List<string> Shown() {
		return UI.Listing();
	}

	protected static string Line(string part) {
		return Shown().Find(delegate(string l) { return l.Contains(part); });
	}

	protected static bool Shows(string part) {
		return Line(part) != null;
	}

	protected static float Width(string image) {
		string line = Line(image);
		string w = line.Substring(line.IndexOf(" w=") + 3);
		return float.Parse(w.Substring(0, w.IndexOf(' ')), System.Globalization.CultureInfo.InvariantCulture);
	}

	protected static string Text(string start) {
		string line = Shown().Find(delegate(string l) { return l.StartsWith("text \"" + start); });
		return line == null ? null : line.Substring(6, line.IndexOf('"', 6) - 6);
	}

	protected static void Career(params int[] stars) {
		CarrerController.instance.CreateNewCarrer(0);
		string[] names = {"button1", "button2", "button3", "button4", "buttonTournament1", "dbutton1", "dbutton2", "dbuttonTournament1"};
		for (int i = 0; i < stars.Length; i++)
			CarrerController.instance.PassStage(names[i], stars[i]);
	}

	protected static void MaxSkills() {
		foreach (string key in new string[] {"precission", "strength", "stillness"}) {
			while (SkillsController.instance.nextBuyableItemForKey(key) != null)
				PlayerInventory.instance.buySkill(SkillsController.instance.nextBuyableItemForKey(key));
		}
	}

	// Plays the human's turns (a tap on the controller's centre) until the final scores show;
	// each is called once a frame.
	protected static void PlayMatch(Action each = null) {
		for (int i = 0; i < 300 * 30 && !Shows("Touch to continue"); i++) {
			if (each != null)
				each();
			if (Shows("sprite controller.png")) {
				Vector2 c = MatchController.instance.ui.ControllerCenter();
				TapAt(c.x, c.y);
			}
			Run(1 / 30f);
		}
		Assert.True(Shows("Touch to continue"), "the match did not end");
	}

	// After the final scores, a touch away from every button.
	protected static void DismissFinalScores() {
		Run(0.6f);
		TapAt(100, 600);
	}
}
