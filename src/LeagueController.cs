using UnityEngine;
using ProtoModels;

/// <summary>
/// The opponents: a name for each flag, and who wins a match between two computer players.
/// </summary>
public class LeagueController {

	// In the order of GameConstants.FlagsFilenames.
	private static string[] names = new string[]{"Jakub Dvorak", "Li Wen", "Lukas Becker", "Oliver Hughes", "Haruto Sato", "Andrei Popescu", "Dmitri Volkov",
		"Min-jun Park", "Erik Lindqvist", "Jake Miller", "Louis Moreau", "Marco Ricci", "Piotr Nowak", "Pablo Garcia"};

	static LeagueController instance_;

	public static LeagueController instance {
		get {
			if (instance_ == null)
				instance_ = new LeagueController();
			return instance_;
		}
	}

	/// <summary>
	/// Flags past the table wrap around, as StageButton wraps the opponent's flag.
	/// </summary>
	public string NameForFlag(int flag) {
		return names[flag % names.Length];
	}

	/// <summary>
	/// A random winner; each side's chance grows with its difficulty, so 2 against 0 wins 3 times in 4.
	/// </summary>
	public static LeagueMemberDAO WinnerOfMatch(LeagueMemberDAO team0, LeagueMemberDAO team1) {
		float chance0 = (1f + team0.difficulty) / (2f + team0.difficulty + team1.difficulty);
		return Random.Range(0f, 1f) < chance0 ? team0 : team1;
	}
}
