using UnityEngine;

// The match scene "ArcherySceen3": the match, the target, both archers, the arrow and holder
// templates, the camera and one shooting-positions object per location that the code names.
public static class MatchScene
{
	public static void Build()
	{
		Scenes.AddToolkits();

		GameObject arrow = new GameObject("Arrow");
		arrow.AddComponent<Arrow>();
		arrow.SetActive(false);

		// a board that swings across the line of sight
		GameObject holder = new GameObject("Holder");
		holder.AddComponent<HolderController>();
		GameObject board = Box("Movable", new Vector3(0.6f, 3, 0.1f));
		board.transform.parent = holder.transform;
		board.transform.localPosition = new Vector3(0, 0.5f, 0);
		holder.SetActive(false);

		MatchController match = new GameObject("MatchController").AddComponent<MatchController>();
		GameObject target = new GameObject("Target");
		match.target = target.AddComponent<Target>();
		// the face is the sphere's local x-y plane, radius 0.6
		GameObject sphere = Box("Sphere", new Vector3(1.2f, 1.2f, 0.05f));
		sphere.tag = "target";
		sphere.transform.parent = target.transform;
		sphere.transform.localRotation = Quaternion.Euler(90, 0, 0);
		sphere.AddComponent<TargetController>();

		match.player = Archer<PlayerBase>("Player", arrow);
		match.opponent = Archer<AIController>("Opponent", arrow);
		GameObject cam = new GameObject("Main Camera");
		match.sceneCamera = cam.AddComponent<Camera>();

		// distance, wind, required round score, holder distance (0: none)
		Positions("PlayerPosition", holder, new float[,] {{3, 0, 0, 0}, {5, 2, 0, 0}, {7, 0, 0, 2}});
		Positions("TournamentPositionsQuarter", holder, new float[,] {{4, 0, 0, 0}, {6, 1, 0, 0}});
		Positions("TournamentPositionsSemi", holder, new float[,] {{5, 0, 0, 0}, {7, 0, 0, 3}});
		Positions("TournamentPositionsThirdPlace", holder, new float[,] {{5, 2, 0, 0}, {8, 0, 35, 0}});
		Positions("TournamentPositionsFinals", holder, new float[,] {{6, 0, 0, 2}, {8, 3, 0, 0}, {9, 0, 40, 3}});
	}

	static GameObject Box(string name, Vector3 scale)
	{
		GameObject o = new GameObject(name);
		Mesh mesh = new Mesh();
		mesh.bounds = new Bounds(Vector3.zero, Vector3.one);
		o.AddComponent<MeshFilter>().sharedMesh = mesh;
		o.AddComponent<Collider>();
		o.transform.localScale = scale;
		return o;
	}

	static T Archer<T>(string name, GameObject arrow) where T : PlayerBase
	{
		GameObject o = new GameObject(name);
		o.AddComponent<Animator>();
		o.AddComponent<Renderer>();
		foreach (string fist in new string[] {"lfist", "rfist"}) {
			Transform t = new GameObject(fist).transform;
			t.parent = o.transform;
			t.localPosition = new Vector3(0.2f, 1.3f, fist == "lfist" ? 0.7f : 0.1f);
		}
		T player = o.AddComponent<T>();
		player.arrowPrefab = arrow;
		return player;
	}

	// One round per row; the archer stands at the origin, the target straight ahead at 1.3 m.
	static void Positions(string name, GameObject holder, float[,] rounds)
	{
		ShootingPositions positions = new GameObject(name).AddComponent<ShootingPositions>();
		positions.holderPrefab = holder;
		for (int i = 0; i < rounds.GetLength(0); i++) {
			ShootingPositions.GamePosition p = new ShootingPositions.GamePosition();
			p.archerPos = new GameObject(name + "Archer" + i).transform;
			p.targetPos = new GameObject(name + "Target" + i).transform;
			p.targetPos.position = new Vector3(0, 1.3f, rounds[i, 0]);
			p.keepOriginalDistance = true;
			p.windSpeed = (int)rounds[i, 1];
			p.requiredRoundScore = (int)rounds[i, 2];
			if (rounds[i, 3] > 0) {
				ShootingPositions.HolderDef h = new ShootingPositions.HolderDef();
				h.p = new HolderController.HolderParams();
				h.distance = rounds[i, 3];
				p.holders.Add(h);
			}
			positions.gamePositions.Add(p);
		}
	}
}
