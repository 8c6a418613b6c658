using System.Collections.Generic;
using ProtoBuf;

// The saved models. Lists start empty rather than null, because protobuf writes nothing for an
// empty list and a loaded model would otherwise have none.

/// <summary>
/// One career stage's best result, kept by the stage button's name.
/// </summary>
[ProtoContract]
public class CarrerStageDAO {
	[ProtoMember(1)] public string name;
	[ProtoMember(2)] public int stars;
}

/// <summary>
/// The player's coins, score and the tips and prompts already seen.
/// </summary>
[ProtoContract]
public class PlayerModel {
	[ProtoMember(1)] public int coins;
	[ProtoMember(2)] public int score;
	[ProtoMember(3)] public bool shownMainMenuTutorial;
	[ProtoMember(4)] public bool starsForCoinsTipShown;
	[ProtoMember(5)] public bool playerLikedFacebookPage;
	[ProtoMember(6)] public bool wentToRateApp;
}

namespace ProtoModels {

	[ProtoContract]
	public class CarrerDAO {
		[ProtoMember(1)] public int flag;
		[ProtoMember(2)] public List<CarrerStageDAO> stages = new List<CarrerStageDAO>();
	}

	/// <summary>
	/// Skill levels by skill key; a skill not in the map is at level 1.
	/// </summary>
	[ProtoContract]
	public class InventoryDAO {
		[ProtoMember(1)] public Dictionary<string, int> skillLevels = new Dictionary<string, int>();
	}

	[ProtoContract]
	public class AchivementDAO {
		[ProtoMember(1)] public int numStepsCompleted;
		// Steps already sent to the server.
		[ProtoMember(2)] public int numStepsReported;
	}

	[ProtoContract]
	public class AchivementsDAO {
		[ProtoMember(1)] public List<AchivementDAO> achivements = new List<AchivementDAO>();
	}

	[ProtoContract]
	public class LeagueMemberDAO {
		[ProtoMember(1)] public int flag;
		[ProtoMember(2)] public bool isHuman;
		[ProtoMember(3)] public int difficulty;
		[ProtoMember(4)] public int wins;
		[ProtoMember(5)] public int prevRank;
	}

	[ProtoContract]
	public class TournamentDAO {
		[ProtoMember(1)] public string buttonName;
		[ProtoMember(2)] public int tournamentType;
		[ProtoMember(3)] public string stage;
		[ProtoMember(4)] public string quarterName;
		[ProtoMember(5)] public string semiName;
		[ProtoMember(6)] public string tirdPlaceName;
		[ProtoMember(7)] public string finalsName;
		[ProtoMember(8)] public int machesPlayed;
		[ProtoMember(9)] public List<LeagueMemberDAO> participants = new List<LeagueMemberDAO>();
	}

	/// <summary>
	/// The medal tally of one tournament type.
	/// </summary>
	[ProtoContract]
	public class ScoreDAO {
		[ProtoMember(1)] public int tournamentType;
		[ProtoMember(2)] public int gold;
		[ProtoMember(3)] public int silver;
		[ProtoMember(4)] public int bronze;
	}

	[ProtoContract]
	public class TournamentScoreDAO {
		[ProtoMember(1)] public List<ScoreDAO> participants = new List<ScoreDAO>();
	}
}
