using System;
using UnityEngine;

// The game's scenes, which the engine would load from its scene files, built here in code with just
// the objects the scripts look up or are given; fields are set as the inspector would set them.
public static class Scenes
{
	public static void Register()
	{
		Add("MenuScene", Menu);
		Add("MapScene", Map);
		Add("TournamentScene", Tournament);
		Add("ArcherySceen3", MatchScene.Build);
	}

	static void Add(string name, Action build)
	{
		Host.RegisterScene(name, delegate {
			Console.WriteLine("Loading level: " + name);
			build();
		});
	}

	public static void AddToolkits()
	{
		foreach (string name in new string[] {"UIToolkit-Sprites", "UIToolkit-Sprites2", "UIToolkit-Fonts"})
			new GameObject(name).AddComponent<UIToolkit>();
	}

	static void Menu()
	{
		AddToolkits();
		new GameObject("MenuMain").AddComponent<MenuMain>();
		new GameObject("GiftizButton").AddComponent<GGUIGiftizButton>();
	}

	static void Tournament()
	{
		AddToolkits();
		new GameObject("TournamentMain").AddComponent<TournamentMain>();
	}

	// The career path: Woodland Island's stages and tournament, then the Desert Island's, then a
	// stage still in progress. Each stage leads to the next.
	static string[] stageNames = {"button1", "button2", "button3", "button4", "buttonTournament1", "dbutton1", "dbutton2", "dbuttonTournament1"};
	// x, difficulty, opponent flag, wind, stars needed to play; a stage every 3 units along z
	static int[,] stageValues = {{0, 0, 1, 0, 0}, {2, 0, 5, 1, 0}, {-1, 1, 7, 1, 0}, {1, 1, 3, 2, 6},
		{-2, 0, 0, 0, 0}, {0, 1, 11, 2, 12}, {2, 2, 6, 3, 15}, {0, 0, 0, 0, 0}};

	static void Map()
	{
		AddToolkits();
		CareerMain main = new GameObject("CareerMain").AddComponent<CareerMain>();
		StageButton prev = null;
		for (int i = 0; i < stageNames.Length; i++) {
			StageButton b = MapButton<StageButton>(stageNames[i], stageValues[i, 0], 3 * i);
			StageButton.StageParams p = new StageButton.StageParams();
			p.difficulty = stageValues[i, 1];
			p.opponentFlag = stageValues[i, 2];
			p.wind = stageValues[i, 3];
			p.numberOfStarsToPlay = stageValues[i, 4];
			p.pointsFor2Stars = 100 + 5 * p.difficulty;
			p.pointsFor3Stars = 130 + 5 * p.difficulty;
			if (b.name.Contains("Tournament")) {
				p.stageName = b.name[0] == 'd' ? "Desert Tournament" : "Woodland Tournament";
				p.locationQuarter = "TournamentPositionsQuarter";
				p.locationSemi = "TournamentPositionsSemi";
				p.locationThirdPlacePlayoff = "TournamentPositionsThirdPlace";
				p.locationFinals = "TournamentPositionsFinals";
			}
			b.stageParams = p;
			if (prev == null)
				main.pathStart = b.transform;
			else
				prev.next.Add(b.transform);
			prev = b;
		}
		MapButton<InProgressButton>("buttonInProgress", -2, 3 * stageNames.Length);

		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<NavigateController>();
		cam.transform.position = main.pathStart.position + main.cameraOffset;
		// looks down along the offset, at the stage it is moved over
		cam.transform.rotation = Quaternion.LookRotation(Vector3.zero - main.cameraOffset);
	}

	// A round button lying on the ground: a mesh for its size, a collider for taps, a renderer
	// whose texture offset shows the stars.
	static T MapButton<T>(string name, float x, float z) where T : ButtonBase
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, 0, z);
		Mesh mesh = new Mesh();
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(1.2f, 0.4f, 1.2f));
		o.AddComponent<MeshFilter>().sharedMesh = mesh;
		o.AddComponent<Collider>();
		o.AddComponent<Renderer>();
		return o.AddComponent<T>();
	}
}
