/*
 * Checks the game's tournament, league, target, arrow, shooting position, AI, constants, match
 * end, achievement, career, skill, rank, save file, layer, dialog, map, menu and map button rules
 * through xUnit facts and theories on top of GameTest. The static helpers build shared setup. They
 * create a tournament on the singleton controller, play a results string through it, set fields on
 * MatchController.InitParameters, and finish a match in the match scene with a chosen human score.
 * Tests that check saving call Reload before their asserts and then read each controller's
 * instance again, rather than any reference taken earlier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoModels;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class Rules : GameTest {
	/// <summary>
	/// Every call reuses TournamentController.instance, so the returned controller is the shared
	/// singleton and not a private copy. The type and the human's flag come first, then the level
	/// scene, the semi, quarter, third place and finals location names, then the stage button.
	/// </summary>
	static TournamentController NewTournament(int type, int flag) {
		TournamentController t = TournamentController.instance;
		t.CreateTournament(type, flag, "ArcherySceen3", "TournamentPositionsSemi", "TournamentPositionsQuarter", "TournamentPositionsThirdPlace", "TournamentPositionsFinals", "buttonTournament1");
		return t;
	}

	// W a win, T a tie, L a loss; each played as the match reports it.
	static void Play(TournamentController t, string results) {
		// Each result advances a round before its score is reported. W reports 5 to 1, T reports 5
		// to 5, and L reports 1 to 5, so a tie differs from a win only in the opponent's score.
		foreach (char r in results) {
			t.AdvanceToNextRound();
			t.ReportHumanScore(r == 'L' ? 1 : 5, r == 'W' ? 1 : 5);
		}
	}

	/// <summary>
	/// Each call makes a new GameObject with its own UIToolkit, so sprites from one dialog test
	/// never share a kit with another.
	/// </summary>
	static UIToolkit Kit() {
		return new GameObject("kit").AddComponent<UIToolkit>();
	}

	/// <summary>
	/// Keeps the second space-separated word of each Shown() line that starts with "button ",
	/// joined by single spaces in the order Shown() lists them. An empty result means no button is
	/// shown.
	/// </summary>
	static string Buttons() {
		string s = "";
		foreach (string l in Shown()) {
			if (l.StartsWith("button "))
				s += (s == "" ? "" : " ") + l.Split(' ')[1];
		}
		return s;
	}

	static AchivementsDAO SavedAchievements() {
		AchivementsDAO saved;
		// The load is asserted here, so a missing or unreadable file fails at this point rather
		// than through a null later.
		Assert.True(ProtoIO.LoadFromFile("achivements.bytes", out saved));
		return saved;
	}

	static MatchController.MatchParameters Params(MatchController.GameMode mode, string button) {
		// MatchParameters is assigned through a field of the returned value elsewhere, so it is a
		// reference type and p is InitParameters itself. Setting fields on the result, as the
		// tournament and star tests do, changes InitParameters directly.
		MatchController.MatchParameters p = MatchController.InitParameters;
		p.gameMode = mode;
		p.buttonName = button;
		return p;
	}

	// The match after its start, the human having scored this much, then the final scores dismissed.
	static void FinishMatch(int score) {
		Load("ArcherySceen3");
		// One frame at 30 per second lets the match start before the arrow is reported.
		Run(1 / 30f);
		MatchController.instance.OnArrowLanded(score);
		// The opponent's final score is passed as 0 alongside the human's score.
		MatchController.instance.ui.showFinalScore(score, 0);
		DismissFinalScores();
		// A further second of run time lets the steps after the dismissal happen before the caller
		// asserts.
		Run(1);
	}

	/// <summary>
	/// Type 0 with flag 2 skips flag 2 among the seven opponents. Type 7, past the table, uses its
	/// last row of difficulties, and with flag 0 the opponents take flags 1 to 7.
	/// </summary>
	[Theory]
	[InlineData(0, 2, "0 1 3 4 5 6 7", "0 0 0 1 1 2 2")]
	// a type past the table takes its last row
	[InlineData(7, 0, "1 2 3 4 5 6 7", "1 1 2 2 2 2 2")]
	public void Tournament_Create_OpponentsSkipPlayersFlag(int type, int flag, string flags, string difficulties) {
		// Index 0 is the human. The loop below starts at 1 so the strings hold only the seven
		// opponents.
		List<LeagueMemberDAO> all = NewTournament(type, flag).ParticipantsForRound(0, false);
		Assert.True(all[0].isHuman);
		Assert.Equal(flag, all[0].flag);
		string f = "", d = "";
		for (int i = 1; i < all.Count; i++) {
			f += (i > 1 ? " " : "") + all[i].flag;
			d += (i > 1 ? " " : "") + all[i].difficulty;
		}
		Assert.Equal(flags, f);
		Assert.Equal(difficulties, d);
	}

	/// <summary>
	/// WWT ranks first with gold, just as WWW does, so a tie in the final goes to the human. A semi
	/// loss leads to the third place playoff, where a win ranks 2 with bronze and a loss ranks 3
	/// with no medal. A first-round loss ranks 8.
	/// </summary>
	[Theory]
	[InlineData("WWW", "Finals", 0, "1 0 0")]
	[InlineData("WWT", "Finals", 0, "1 0 0")]
	[InlineData("WWL", "Finals", 1, "0 1 0")]
	[InlineData("WLW", "Third Place Playoffs", 2, "0 0 1")]
	[InlineData("WLL", "Third Place Playoffs", 3, "0 0 0")]
	[InlineData("L", "Quarter Finals", 8, "0 0 0")]
	public void Tournament_Rounds_AdvanceRankAndSaveMedals(string results, string lastRound, int ranking, string tally) {
		TournamentController t = NewTournament(0, 0);
		string round = null;
		foreach (char r in results) {
			Assert.False(t.isTournamentComplete());
			round = t.NameForCurrentRound();
			// The opponent is taken before the match, so its wins can be compared before and
			// after.
			LeagueMemberDAO opponent = t.NextOpponent();
			int wins = opponent.wins;
			// Pairings join players with equal records, so the opponent has exactly as many wins
			// as the human.
			Assert.Equal(t.humanPlayer().wins, wins);
			Play(t, r.ToString());
			// The opponent gains a win only on L. A T leaves it unchanged, which matches the tie
			// going to the human.
			Assert.Equal(r == 'L' ? wins + 1 : wins, opponent.wins);
			// one winner from each pairing goes on
			Assert.Equal(8 >> t.CurrentRound(), t.ParticipantsForRound(t.CurrentRound(), false).Count);
		}
		// The checks above run inside the loop. Here the tournament must end after the last
		// result, whether that came after one match or three.
		Assert.True(t.isTournamentComplete());
		Assert.Equal(lastRound, round);
		Assert.Equal(ranking, t.humanRanking());
		Reload();
		// The tally is read from the instance present after Reload, not from t.
		ScoreDAO s = TournamentController.instance.scoreForTournament(0);
		Assert.Equal(tally, s.gold + " " + s.silver + " " + s.bronze);
	}

	// A type past the table keeps its medal in the tally that the tournament screen shows beside
	// its token.
	[Fact]
	public void Tournament_TypePastTheTable_SavesItsMedal() {
		// Type 7 uses the same results path as type 0. WWW wins the final, so the screen is
		// expected to show exactly one gold.
		Play(NewTournament(7, 0), "WWW");
		Load("TournamentScene");
		Run(0.5f);
		Assert.Equal("Gold 1  Silver 0  Bronze 0", Text("Gold"));
	}

	/// <summary>
	/// Location depends on the round and the path taken: the semi after one win, and the third
	/// place location after a semi loss.
	/// </summary>
	[Fact]
	public void Tournament_ThirdPlacePlayoff_UsesItsLocation() {
		TournamentController t = NewTournament(0, 0);
		Play(t, "W");
		Assert.Equal("TournamentPositionsSemi", t.CurrentLevelLocation());
		Play(t, "L");
		Assert.Equal("TournamentPositionsThirdPlace", t.CurrentLevelLocation());
	}

	/// <summary>
	/// A default LeagueMemberDAO is the easy side here. Only the hard side's difficulty is set to
	/// 2.
	/// </summary>
	[Fact]
	public void League_HarderSideWinsMoreOften() {
		LeagueMemberDAO hard = new LeagueMemberDAO(), easy = new LeagueMemberDAO();
		hard.difficulty = 2;
		int won = 0;
		for (int i = 0; i < 1000; i++) {
			// WinnerOfMatch is random, so 1000 trials are counted. The 700 to 800 band centres on
			// a three-in-four win rate, and at that rate one standard deviation is about 14 wins,
			// so chance alone seldom leaves the band.
			if (LeagueController.WinnerOfMatch(easy, hard) == hard)
				won++;
		}
		Assert.InRange(won, 700, 800);
	}

	/// <summary>
	/// (0.33, -0.44) lies 0.55 from the centre and scores 5 even with z at 9. Because a point 2 out
	/// scores 1, z cannot be adding to the distance here. The case at 2 expects 1 rather than 0.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, 10)]
	[InlineData(0.33f, -0.44f, 9, 5)]
	[InlineData(2, 0, 0, 1)]
	public void Target_Rings_ScoreByDistanceFromCentre(float x, float y, float z, int score) {
		Load("ArcherySceen3");
		Assert.Equal(score, MatchController.instance.target.target.ScoreFromLocalImpactPoint(new Vector3(x, y, z)));
	}

	// An arrow shot at the target's centre moved by so many radii, with so much reach.
	[Theory]
	[InlineData(0.05f, 40, 10)]
	[InlineData(1.2f, 40, 0)]
	[InlineData(0, 1, 0)]
	public void Arrow_ScoresWhereItLands(float off, float reach, int score) {
		Load("ArcherySceen3");
		Run(1 / 30f);
		MatchController m = MatchController.instance;
		// The arrow is placed 1.3 above the player rather than fired by the player, so only the
		// arrow's own flight and the match's scoring are exercised.
		Arrow arrow = ((GameObject)UnityEngine.Object.Instantiate(m.player.arrowPrefab)).GetComponent<Arrow>();
		arrow.transform.position = m.player.transform.position + Vector3.up * 1.3f;
		TargetController target = m.target.target;
		// With reach 40, a point 0.05 radii above centre scores 10 and 1.2 radii scores 0. A reach
		// of 1 at dead centre also scores 0.
		arrow.FireToHitPoint(target.transform.position + Vector3.up * off * target.radius, 20, reach);
		Run(0.5f);
		Assert.Equal(score, m.RoundScore());
		// A miss still counts as one arrow fired.
		Assert.Equal(1, m.RoundArrowsFired());
	}

	[Fact]
	public void Arrow_HolderInItsPathStopsIt() {
		Load("ArcherySceen3");
		Run(1 / 30f);
		MatchController m = MatchController.instance;
		// from and to are the same start and aim points as the arrow test, aimed at the target's
		// centre.
		Vector3 from = m.player.transform.position + Vector3.up * 1.3f, to = m.target.target.transform.position;
		HolderController holder = ((GameObject)UnityEngine.Object.Instantiate(m.shootingPositions.holderPrefab)).GetComponent<HolderController>();
		HolderController.HolderParams still = new HolderController.HolderParams();
		// Amplitude 0 keeps the holder still, so it stays across the path for the whole flight.
		still.amplitude = 0;
		holder.SetHolderParams(still);
		// Halfway along the path and lowered by the arrow's 1.3 lift, the holder stands on the
		// line of flight.
		holder.transform.position = Vector3.Lerp(from, to, 0.5f) - Vector3.up * 1.3f;
		Arrow arrow = ((GameObject)UnityEngine.Object.Instantiate(m.player.arrowPrefab)).GetComponent<Arrow>();
		arrow.transform.position = from;
		arrow.FireToHitPoint(to, 20, 40);
		Run(0.5f);
		Assert.Equal(0, m.RoundScore());
		Assert.Equal(1, m.RoundArrowsFired());
		// The arrow must come to rest more than one unit short of the target in z, so it was
		// stopped on the way and not merely scored as a miss.
		Assert.True(arrow.transform.position.z < to.z - 1);
	}

	[Fact]
	public void Positions_RoundsWrapAndDifficultyFollowsDistance() {
		Load("ArcherySceen3");
		ShootingPositions s = GameObject.Find("PlayerPosition").GetComponent<ShootingPositions>();
		// Rounds wrap around the scene's positions, so round 4 gets the same object as round 1.
		Assert.Same(s.gamePositions[1], s.positionForRound(4));
		float d0 = s.gamePositions[0].distanceForPosition(), d1 = s.gamePositions[1].distanceForPosition(), d2 = s.gamePositions[2].distanceForPosition();
		Assert.Equal(0f, s.normalizedShotDifficultyForRound(0));
		// Difficulty is the position's distance placed between the nearest and the farthest. For
		// example, distances 10, 15 and 30 give (15 - 10) / (30 - 10) = 0.25 for round 1.
		Assert.Equal((d1 - d0) / (d2 - d0), s.normalizedShotDifficultyForRound(1), 4);
		Assert.Equal(1f, s.normalizedShotDifficultyForRound(2));
		// positions all at one distance are of middle difficulty
		GameObject o = new GameObject("Same");
		// Components added to an inactive object do not wake until it is activated. The two
		// positions are therefore in the list before ShootingPositions wakes.
		o.SetActive(false);
		s = o.AddComponent<ShootingPositions>();
		s.gamePositions.Add(new ShootingPositions.GamePosition());
		s.gamePositions.Add(new ShootingPositions.GamePosition());
		o.SetActive(true);
		// Two default positions have equal distances, so the range is zero, and 0.5 is returned
		// instead of a division by zero.
		Assert.Equal(0.5f, s.normalizedShotDifficultyForRound(1));
	}

	/// <summary>
	/// Both cases fit required × arrows / 5 with a floor of zero: 40 × 3 / 5 = 24, and -10 gives 0
	/// rather than a negative score.
	/// </summary>
	[Theory]
	[InlineData(40, 3, 24)]
	[InlineData(-10, 5, 0)]
	public void Positions_RoundScoreScalesToArrows(int required, int arrows, int score) {
		ShootingPositions.GamePosition p = new ShootingPositions.GamePosition();
		p.requiredRoundScore = required;
		Assert.Equal(score, p.roundScore(arrows));
	}

	// The AI's aim, in target radii, for what the round still needs.
	[Theory]
	[InlineData(30, 4, 30, 1.01f, 1.05f)]
	[InlineData(50, 0, 0, 0.01f, 0.45f)]
	// the last arrow must score the 9 still missing
	[InlineData(45, 4, 36, 0.11f, 0.15f)]
	public void AI_PrecisionForRequiredRoundScore(int required, int fired, int scored, float min, float max) {
		Load("ArcherySceen3");
		Run(1 / 30f);
		MatchController m = MatchController.instance;
		// Only the first arrow scores, so the round's total is exactly the given score, whatever
		// the number of arrows fired.
		for (int i = 0; i < fired; i++)
			m.OnArrowLanded(i == 0 ? scored : 0);
		// The method is private, so it is reached by reflection and invoked on the match's
		// opponent with the required score as its one argument.
		MethodInfo precision = typeof(AIController).GetMethod("ShotPrecissionForRound", BindingFlags.NonPublic | BindingFlags.Instance);
		// The precision is random, so 50 draws must all fall inside the band.
		for (int i = 0; i < 50; i++)
			Assert.InRange((float)precision.Invoke(m.opponent, new object[] {required}), min, max);
	}

	// Each harder level misses by less, near and far.
	[Fact]
	public void AI_HarderDifficultyAimsCloser() {
		AIController ai = new GameObject("ai").AddComponent<AIController>();
		// precisionMax is a private field read after each SetDifficulty. Both its bounds must drop
		// strictly from easy to medium to hard.
		FieldInfo field = typeof(AIController).GetField("precisionMax", BindingFlags.NonPublic | BindingFlags.Instance);
		AIController.MinMaxRange prev = null;
		foreach (PlayerInventory.Item item in new[] {PlayerInventory.Item.EasyModeItem, PlayerInventory.Item.MediumModeItem, PlayerInventory.Item.HardModeItem}) {
			ai.SetDifficulty(item);
			AIController.MinMaxRange range = (AIController.MinMaxRange)field.GetValue(ai);
			if (prev != null) {
				Assert.True(range.min < prev.min && range.max < prev.max, item + " misses by more");
			}
			prev = range;
		}
	}

	/// <summary>
	/// Flag 99 without fallback still gets a texture, so out-of-range flags are clamped. Flags 11
	/// and 1 with fallback give the two textures listed.
	/// </summary>
	[Theory]
	[InlineData(99, false, "chibi2")]
	[InlineData(11, true, "chibi1")]
	[InlineData(1, true, "chibi0")]
	public void Constants_PlayerTextureClampsAndFallsBack(int flag, bool fallback, string texture) {
		Assert.Equal(texture, GameConstants.Instance.PlayerTextureForFlag(flag, fallback).name);
	}

	[Fact]
	public void Constants_FourteenFlags() {
		Assert.Equal(14, GameConstants.Instance.FlagsFilenames.Length);
		Assert.Equal("spain-flag.png", GameConstants.Instance.FlagFilename(13));
		// Unlike the textures, filenames are not clamped, so index 14, one past the last, throws.
		Assert.Throws<IndexOutOfRangeException>(delegate { GameConstants.Instance.FlagFilename(14); });
	}

	[Fact]
	public void Match_OpponentThatLooksAlike_TakesFallback() {
		// The parameters are set before the scene loads, so the match starts with these flags.
		MatchController.InitParameters.player1Flag = 1;
		MatchController.InitParameters.player2Flag = 7;
		Load("ArcherySceen3");
		Run(1 / 30f);
		Assert.Equal("chibi6", MatchController.instance.player.renderer.material.mainTexture.name);
		// Flags 1 and 7 count as alike here, so the opponent shows the fallback texture and the
		// player keeps its own.
		Assert.Equal("chibi0", MatchController.instance.opponent.renderer.material.mainTexture.name);
	}

	/// <summary>
	/// With 2 stars at 30 points and 3 at 40, scores of 0, 10, 30 and 40 give 0 to 3 stars. Each
	/// star is worth 25 coins, so 3 stars save 75.
	/// </summary>
	[Theory]
	[InlineData(0, 0)]
	[InlineData(10, 1)]
	[InlineData(30, 2)]
	[InlineData(40, 3)]
	public void Match_CareerEnd_SavesStarsCoinsAndScore(int score, int stars) {
		MatchController.MatchParameters p = Params(MatchController.GameMode.GameModeCareer, "button1");
		p.pointsFor2Stars = 30;
		p.pointsFor3Stars = 40;
		FinishMatch(score);
		Reload();
		Assert.Equal(stars, CarrerController.instance.passedStage("button1").stars);
		Assert.Equal(25 * stars, Player.coins);
		Assert.Equal(score, Player.score);
	}

	[Fact]
	public void Match_SingleWinThatRanksUp_FillsTheBar() {
		// The score is saved first so the match starts from 490. A 30-point win then reaches 520
		// and crosses into level 2.
		Player.score = 490;
		PlayerSettings.instance.Save();
		FinishMatch(30);
		// Two more seconds let the result banner and the progress bar settle before they are
		// measured.
		Run(2);
		Assert.Equal("You won! Level 2 Novice", Text("You won!"));
		// Width is compared to within one decimal place.
		Assert.Equal(128f, Width("progress-fill.png"), 1);
		Reload();
		Assert.Equal(25, Player.coins);
		Assert.Equal(520, Player.score);
	}

	[Fact]
	public void Match_TournamentFinalWon_SavesGoldAndChampion() {
		TournamentController t = NewTournament(0, 0);
		Play(t, "WW");
		// WW puts the human in the final, and the match is given the final's location so that it
		// counts as the final.
		Params(MatchController.GameMode.GameModeTournament, "buttonTournament1").location = t.CurrentLevelLocation();
		FinishMatch(30);
		Assert.NotNull(Text("Gold Medal!"));
		Reload();
		Assert.Equal(3, CarrerController.instance.passedStage("buttonTournament1").stars);
		// Gold gives 3 stars at 25 coins each.
		Assert.Equal(75, Player.coins);
		Assert.Equal(1, TournamentController.instance.scoreForTournament(0).gold);
		// Achievement 10 is expected to have one step done after the gold.
		Assert.Equal(1, SavedAchievements().achivements[10].numStepsCompleted);
	}

	[Fact]
	public void Match_CareerStageNeedingMoreStars_GoesBack() {
		// The stage asks for 12 stars and the message reports 12 more needed, so the player here
		// holds none.
		Params(MatchController.GameMode.GameModeCareer, "dbutton1").numberOfStarsRequiredToPlay = 12;
		Load("ArcherySceen3");
		Run(2);
		Assert.Equal("You need 12 stars to play this level. Improve score on previous levels to win 12 more stars!", Text("You need"));
		// No round starts while the message is up.
		Assert.Null(Text("Round 1"));
		Tap("ok-button.png");
		Assert.Equal("MapScene", Scene);
	}

	[Fact]
	public void Match_LeavingTournament_CountsAsLoss() {
		// The opponent is taken before the match so its win can be checked after leaving.
		LeagueMemberDAO opponent = NewTournament(0, 0).NextOpponent();
		Params(MatchController.GameMode.GameModeTournament, "buttonTournament1").location = "TournamentPositionsQuarter";
		Load("ArcherySceen3");
		Run(1);
		Tap("pause-button.png");
		Tap("menu-button.png");
		// Leaving a tournament asks first, and only OK ends it.
		Assert.NotNull(Text("If you leave now this game will count as a lose"));
		Tap("ok-button.png");
		Assert.Equal("MapScene", Scene);
		Assert.True(TournamentController.instance.isTournamentComplete());
		// Leaving in the quarter final gives the same ranking of 8 as an L reported there.
		Assert.Equal(8, TournamentController.instance.humanRanking());
		Assert.Equal(1, opponent.wins);
	}

	[Fact]
	public void Match_LeavingSingleMatch_GoesStraightToMenu() {
		Load("ArcherySceen3");
		Run(1);
		Tap("pause-button.png");
		Tap("menu-button.png");
		// With no tournament set up, the menu button leaves at once and asks nothing.
		Assert.Equal("MenuScene", Scene);
	}

	// The tournament medals finish their achievements.
	[Theory]
	[InlineData("buttonTournament1", 2, "Woodland Silver Medalist", "Woodland Champion")]
	[InlineData("buttonTournament1", 3, "Woodland Champion", "Desert Champion")]
	// gold is more than the silver asked for
	[InlineData("buttonTournament1", 3, "Woodland Silver Medalist", "Desert Silver Medalist")]
	[InlineData("dbuttonTournament1", 2, "Desert Silver Medalist", "Desert Champion")]
	[InlineData("dbuttonTournament1", 3, "Desert Champion", "Woodland Champion")]
	public void Achievements_TournamentMedals(string button, int stars, string finished, string notFinished) {
		List<string> names = new List<string>();
		foreach (AchivementBase a in AchivementsController.instance.ReportGameFinished(Params(MatchController.GameMode.GameModeTournament, button), 0, stars))
			names.Add(a.name);
		Assert.Contains(finished, names);
		Assert.DoesNotContain(notFinished, names);
	}

	/// <summary>
	/// Career() starts a career, and PassStage on "other" adds stars from a stage other than the
	/// one reported. The finished names are joined with commas in the order they are returned, so
	/// an empty string means none. Going from 0 to 2 stars on button2 finishes nothing, while going
	/// from 1 to 2 finishes High Standards. Adding 5 other stars also finishes Archery Apprentice,
	/// unless the stars did not improve.
	/// </summary>
	[Theory]
	[InlineData("button1", 0, 1, 0, "First Steps")]
	[InlineData("button1", 0, 0, 0, "")]
	[InlineData("button2", 1, 2, 0, "High Standards")]
	[InlineData("button2", 0, 2, 0, "")]
	[InlineData("button2", 2, 3, 0, "Perfectionist")]
	[InlineData("button2", 1, 2, 5, "High Standards,Archery Apprentice")]
	[InlineData("button2", 2, 2, 5, "")]
	public void Achievements_EachKindFinishesOnItsRule(string button, int prev, int stars, int careerStars, string finished) {
		Career();
		CarrerController.instance.PassStage("other", careerStars);
		List<string> names = new List<string>();
		foreach (AchivementBase a in AchivementsController.instance.ReportGameFinished(Params(MatchController.GameMode.GameModeCareer, button), prev, stars))
			names.Add(a.name);
		Assert.Equal(finished, string.Join(",", names));
	}

	[Fact]
	public void Achievements_StarsProgressIsSavedUpToTheGoal() {
		Career();
		CarrerController.instance.PassStage("button1", 3);
		AchivementsController.instance.ReportGameFinished(Params(MatchController.GameMode.GameModeCareer, "button1"), 0, 3);
		Reload();
		// After one 3-star stage, achievement 5 has 3 steps.
		Assert.Equal(3, SavedAchievements().achivements[5].numStepsCompleted);
		CarrerController.instance.PassStage("button2", 3);
		AchivementsController.instance.ReportGameFinished(Params(MatchController.GameMode.GameModeCareer, "button2"), 0, 3);
		// The file is read again without Reload, so ReportGameFinished has already written it. Six
		// stars in total are saved as 5 for achievement 5, which stops at its goal, and as 6 for
		// achievement 6.
		Assert.Equal(5, SavedAchievements().achivements[5].numStepsCompleted);
		Assert.Equal(6, SavedAchievements().achivements[6].numStepsCompleted);
	}

	[Fact]
	public void Career_KeepsBestStarsAndCountsPassedStages() {
		// A new game has no career until one is set up.
		Assert.False(CarrerController.instance.isInitialized());
		// Career(2) gives button1 2 stars, so the later 1-star pass on it keeps the best of 2.
		Career(2);
		CarrerController.instance.PassStage("button1", 1);
		CarrerController.instance.PassStage("button2", 0);
		Reload();
		CarrerController c = CarrerController.instance;
		Assert.True(c.isInitialized());
		Assert.Equal(2, c.passedStage("button1").stars);
		Assert.True(c.isStagePassed("button1"));
		// A 0-star pass is recorded but does not count as passed. A stage never played has no
		// record at all.
		Assert.NotNull(c.passedStage("button2"));
		Assert.False(c.isStagePassed("button2"));
		Assert.Null(c.passedStage("button3"));
		Assert.Equal(2, c.TotalStars());
	}

	[Fact]
	public void Skills_PriceGrowsUpToLevelTen() {
		// Each buy takes the next level offered for the key, so two buys leave level 3 as the
		// next.
		PlayerInventory.instance.buySkill(SkillsController.instance.nextBuyableItemForKey("strength"));
		PlayerInventory.instance.buySkill(SkillsController.instance.nextBuyableItemForKey("strength"));
		Reload();
		SkillsController.SkillBuyableItem item = SkillsController.instance.nextBuyableItemForKey("strength");
		Assert.Equal(3, item.level);
		Assert.Equal(300, item.price);
		// After MaxSkills the level is 10, and nothing more is offered for the key.
		MaxSkills();
		Reload();
		Assert.Equal(10, SkillsController.instance.LevelForKey("strength"));
		Assert.Null(SkillsController.instance.nextBuyableItemForKey("strength"));
	}

	/// <summary>
	/// 99 coins buy nothing and 100 buy something, so the cheapest price offered is 100. With every
	/// skill maxed, no amount of coins helps.
	/// </summary>
	[Theory]
	[InlineData(99, false, false)]
	[InlineData(100, false, true)]
	[InlineData(100000, true, false)]
	public void Skills_BuyableWhenAPriceIsWithinCoins(int coins, bool maxed, bool buyable) {
		if (maxed)
			MaxSkills();
		Player.coins = coins;
		Assert.Equal(buyable, SkillsController.instance.isAnyItemBuyable());
	}

	/// <summary>
	/// 1000 points is rank 1, Novice, halfway through. 25000 is rank 7, Master, with a full bar.
	/// </summary>
	[Theory]
	[InlineData(1000, 1, "Novice", 0.5f)]
	[InlineData(25000, 7, "Master", 1f)]
	public void Player_RankFollowsSavedScore(int score, int rank, string name, float progress) {
		Player.score = score;
		PlayerSettings.instance.Save();
		Reload();
		PlayerSettings p = PlayerSettings.instance;
		Assert.Equal(rank, p.Rank());
		Assert.Equal(name, p.NameForRank(p.Rank()));
		Assert.Equal(progress, p.RankProgress(), 3);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Saves_MissingOrBrokenFilesStartFresh(bool broken) {
		// Every save file is overwritten with text that is not protobuf, so each one fails to
		// parse instead of being absent.
		if (broken) {
			foreach (string f in new string[] {"player.bytes", "carrer.bytes", "achivements.bytes", "tournamentScores.bytes"})
				File.WriteAllText(Path.Combine(Application.persistentDataPath, f), "not protobuf");
		}
		PlayerModel model;
		Assert.False(ProtoIO.LoadFromFile("player.bytes", out model));
		// A failed load gives false and leaves the out value null.
		Assert.Null(model);
		Assert.Equal(0, Player.coins);
		Assert.False(CarrerController.instance.isInitialized());
		Assert.Equal(0, TournamentController.instance.scoreForTournament(2).gold);
		// An unknown stage with no stars finishes no achievement.
		Assert.Empty(AchivementsController.instance.ReportGameFinished(Params(MatchController.GameMode.GameModeCareer, "x"), 0, 0));
		// the tallies and the achievements are written afresh at once
		TournamentScoreDAO scores;
		// The tallies file must load after these calls, holding three participant entries. The
		// achievements file must hold 13 entries.
		Assert.True(ProtoIO.LoadFromFile("tournamentScores.bytes", out scores));
		Assert.Equal(3, scores.participants.Count);
		Assert.Equal(13, SavedAchievements().achivements.Count);
	}

	[Fact]
	public void Layer_ShowRestoresEachChildsOwnVisibility() {
		UIToolkit kit = Kit();
		LayerBase layer = new LayerBase();
		// hiddenBefore is hidden before the layer is, so showing the layer must not reveal it.
		UISprite hiddenBefore = kit.addSprite("before.png"), later = kit.addSprite("later.png");
		layer.addChild(kit.addSprite("shown.png"), hiddenBefore, later);
		layer.addChild(new UIText(kit, "futura-19", "futura-19.png").addTextInstance("hello", 0, 0));
		hiddenBefore.hidden = true;
		// Hiding the layer hides the text instance as well as the sprites, so nothing is shown.
		layer.hidden = true;
		Assert.Empty(Shown());
		// set while hidden: it holds from the next show
		layer.SetHidden(later, true);
		layer.hidden = false;
		Assert.True(Shows("shown.png") && Shows("hello"));
		Assert.False(Shows("before.png") || Shows("later.png"));
		// Once the layer is shown, SetHidden takes effect at once.
		layer.SetHidden(later, false);
		Assert.True(Shows("later.png"));
	}

	[Theory]
	[InlineData(DialogLayer.Style.YesNo, "cancel-button.png ok-button.png")]
	[InlineData(DialogLayer.Style.Ok, "ok-button.png")]
	[InlineData(DialogLayer.Style.Play, "dialog-play-button.png")]
	[InlineData(DialogLayer.Style.SocialSignInYesNo, "cancel-button.png google-sign-in.png")]
	public void Dialog_StyleShowsItsButtons(DialogLayer.Style style, string buttons) {
		UIToolkit kit = Kit();
		DialogLayer d = new DialogLayer();
		// The dialog starts in the Play style and is then restyled, so the old style's buttons
		// must not remain.
		d.Init(kit, kit, null, DialogLayer.Style.Play);
		// as the map does: the style set while the dialog is hidden
		d.hidden = true;
		d.SetStyle(style);
		d.hidden = false;
		// Only the new style's buttons show, in the order Shown lists them.
		Assert.Equal(buttons, Buttons());
	}

	[Fact]
	public void Dialog_OkWithoutHandler_Hides() {
		UIToolkit kit = Kit();
		DialogLayer d = new DialogLayer();
		d.Init(kit, kit, null, DialogLayer.Style.YesNo);
		// No OK handler was given, so OK only hides the dialog.
		d.ShowOkWithText("Done");
		Tap("ok-button.png");
		Assert.True(d.hidden);
		Assert.Empty(Shown());
	}

	/// <summary>
	/// One star is singular and two plural on a first clear. A rise from 1 to 3 says Improved,
	/// equal stars say You Win!, and 0 stars is a loss whose menu button replaces next. The coins
	/// line shows 25 per star, so a loss shows +0.
	/// </summary>
	[Theory]
	[InlineData(0, 1, "Level Cleared! 1 Star", "restart-button.png next-button.png")]
	[InlineData(0, 2, "Level Cleared! 2 Stars", "restart-button.png next-button.png")]
	[InlineData(1, 3, "Improved to 3 stars!", "restart-button.png next-button.png")]
	[InlineData(2, 2, "You Win!", "restart-button.png next-button.png")]
	[InlineData(1, 0, "You Lose, Try Again.", "restart-button.png menu-button.png")]
	public void GameDone_TitleFollowsStars(int prev, int stars, string title, string buttons) {
		UIToolkit kit = Kit();
		GameDoneDialog d = new GameDoneDialog();
		// The dialog needs a kit for its sprites and a UIText in futura-19 for its titles.
		d.Init(kit, new UIText(kit, "futura-19", "futura-19.png"), kit);
		d.ShowWinDialog(prev, stars, 25 * stars);
		Assert.Equal(title, Text(title));
		Assert.NotNull(Text("Coins: +" + 25 * stars));
		Assert.Equal(buttons, Buttons());
	}

	/// <summary>
	/// W leaves the tournament running, so the title names the next round. WWL ends in silver, and
	/// a first-round L is a loss with the menu button.
	/// </summary>
	[Theory]
	[InlineData("W", 0, "Next: Semi Finals", "next-button.png")]
	[InlineData("WWL", 2, "Silver Medal!", "next-button.png")]
	[InlineData("L", 0, "You Lose, Try Again.", "menu-button.png")]
	public void GameDone_TournamentTitleFollowsRound(string results, int stars, string title, string buttons) {
		TournamentController t = NewTournament(0, 0);
		Play(t, results);
		UIToolkit kit = Kit();
		GameDoneDialog d = new GameDoneDialog();
		d.Init(kit, new UIText(kit, "futura-19", "futura-19.png"), kit);
		// The coins passed are 25 per star.
		d.ShowDialogForTournament(t, 25 * stars, 0, stars);
		Assert.Equal(title, Text(title));
		Assert.Equal(buttons, Buttons());
	}

	// The stars are each stage's best, in path order; their total is a multiple of 3, so no tip.
	[Theory]
	[InlineData("button2", "Win at least 100 to get an extra star!", 2, 1)]
	[InlineData("button2", "Win at least 130 to get all three stars!", 1, 2)]
	[InlineData("button2", "Improve your best score!", 3, 3)]
	[InlineData("buttonTournament1", "Woodland Tournament: Win Silver medal to get an extra star!", 3, 3, 3, 2, 1)]
	public void Map_PlayDialogGoalFollowsBestStars(string stage, string goal, params int[] stars) {
		// The stars in each case total 3, 3, 6 and 12, all multiples of 3.
		Career(stars);
		Reload();
		Load("MapScene");
		// Four seconds let the map come up before the stage is tapped.
		Run(4);
		TapObject(stage);
		Run(1);
		// The goal is found by its first word, then compared in full.
		Assert.Equal(goal, Text(goal.Split(' ')[0]));
	}

	[Fact]
	public void Map_PromotedUserGetsTipAfterPickingCountry() {
		// Both settings are made before the map loads, so they are in place when the country is
		// picked.
		ConfigBase.instance.isPromotedUser = true;
		ConfigBase.instance.promotionMessage = "Welcome, friend!";
		Load("MapScene");
		Run(0.5f);
		Tap("japan-flag.png");
		Run(1);
		Assert.NotNull(Text("Welcome, friend!"));
		Reload();
		// After Reload, the tutorial is marked as shown and the picked flag is saved as 4.
		Assert.True(Player.shownMainMenuTutorial);
		Assert.Equal(4, CarrerController.instance.Flag());
	}

	/// <summary>
	/// Each provider opens its own store address with the app's bundle identifier at the end. The
	/// test checks the printed OpenURL line rather than opening a browser.
	/// </summary>
	[Theory]
	[InlineData(GGSupportMenu.RateProvider.GooglePlay, "https://play.google.com/store/apps/details?id=")]
	[InlineData(GGSupportMenu.RateProvider.Amazon, "https://www.amazon.com/gp/mas/dl/android?p=")]
	public void Menu_RateOpensTheConfiguredStore(GGSupportMenu.RateProvider provider, string store) {
		ConfigBase.instance.rateProvider = provider;
		Load("MenuScene");
		Run(0.5f);
		Tap("rate-button.png");
		Assert.Contains("OpenURL: " + store + Application.bundleIdentifier, Printed);
	}

	[Fact]
	public void Menu_BackClosesDifficultySelectThenQuits() {
		Load("MenuScene");
		Run(0.5f);
		Tap("arcade-button.png");
		// The first Escape closes the difficulty select and shows the menu's level label again
		// without quitting.
		Host.PressKey(KeyCode.Escape);
		Run(0.1f);
		Assert.False(Shows("novice-difficulty.png"));
		Assert.Equal("Level 1 Beginner", Text("Level"));
		Assert.False(Host.quit);
		Host.PressKey(KeyCode.Escape);
		Run(0.1f);
		// Only the second Escape quits.
		Assert.True(Host.quit);
	}

	// A map button under a moved parent sinks where it stands while pressed and comes back.
	[Theory]
	[InlineData(typeof(StageButton))]
	[InlineData(typeof(InProgressButton))]
	public void MapButtons_PressSinksInPlaceUnderAParent(Type kind) {
		// The parent sits at (5, 0, 7) and the local offset is (1, 0, 2), so the button stands at
		// (6, 0, 9) in the world. The mesh bounds of one unit give it a known size.
		new GameObject("CareerMain");
		GameObject o = new GameObject("button1");
		o.transform.parent = new GameObject("island").transform;
		o.transform.parent.position = new Vector3(5, 0, 7);
		o.transform.localPosition = new Vector3(1, 0, 2);
		Mesh mesh = new Mesh();
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 1));
		o.AddComponent<MeshFilter>().sharedMesh = mesh;
		// woken once its fields are set, as in a scene
		o.SetActive(false);
		// AddComponent<T> is built for the given type by reflection while the object is inactive.
		ButtonBase b = (ButtonBase)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(kind).Invoke(o, null);
		StageButton stage = b as StageButton;
		if (stage != null)
			stage.stageParams = new StageButton.StageParams();
		o.SetActive(true);
		if (stage != null)
			stage.SetStageActive(true);
		b.OnButtonDown();
		// The press lowers the button by 0.4 at its world spot under the moved parent. Release
		// returns it to y 0.
		Assert.Equal(new Vector3(6, -0.4f, 9), o.transform.position);
		b.OnButtonUp();
		Assert.Equal(new Vector3(6, 0, 9), o.transform.position);
	}

	[Theory]
	[InlineData(0, PlayerInventory.Item.EasyModeItem)]
	[InlineData(1, PlayerInventory.Item.MediumModeItem)]
	[InlineData(2, PlayerInventory.Item.HardModeItem)]
	public void Stage_DifficultyFromNumber(int difficulty, PlayerInventory.Item item) {
		// Numbers 0 to 2 map in order to the easy, medium and hard items.
		Assert.Equal(item, StageButton.StageParams.toDifficulty(difficulty));
	}
}
