/// <summary>
/// The player's coins, score and seen prompts, saved in player.bytes, and the rank that the total
/// score gives.
/// </summary>
public class PlayerSettings {

	private const string Filename = "player.bytes";

	// The score each rank starts at.
	private static int[] rankScores = new int[]{0, 500, 1500, 3000, 5000, 8000, 12000, 20000};
	private static string[] rankNames = new string[]{"Beginner", "Novice", "Apprentice", "Archer", "Bowman", "Marksman", "Sharpshooter", "Master"};

	public static PlayerSettings instance_;
	private PlayerModel model;

	public static PlayerSettings instance {
		get {
			if (instance_ == null) {
				instance_ = new PlayerSettings();
				instance_.Init();
			}
			return instance_;
		}
	}

	void Init() {
		if (!ProtoIO.LoadFromFile(Filename, out model))
			model = new PlayerModel();
	}

	public PlayerModel Model {
		get { return model; }
	}

	public void Save() {
		ProtoIO.SaveToFile(Filename, model);
	}

	/// <summary>
	/// Zero-based: the last rank whose starting score is reached.
	/// </summary>
	public int Rank() {
		int rank = 0;
		while (rank + 1 < rankScores.Length && model.score >= rankScores[rank + 1])
			rank++;
		return rank;
	}

	public string NameForRank(int rank) {
		return rankNames[rank];
	}

	/// <summary>
	/// 0 to 1 from this rank's start to the next one's; 1 at the top rank.
	/// </summary>
	public float RankProgress() {
		int rank = Rank();
		if (rank + 1 >= rankScores.Length)
			return 1;
		return (float)(model.score - rankScores[rank]) / (rankScores[rank + 1] - rankScores[rank]);
	}

	/// <summary>
	/// Asks until the player has once gone to rate the app.
	/// </summary>
	public bool CanAskForRateAppOnStart() {
		return !model.wentToRateApp;
	}
}
