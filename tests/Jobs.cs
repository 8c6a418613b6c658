using System;
using System.Collections.Generic;
using System.Reflection;
using ProtoModels;
using UnityEngine;
using Xunit;

// The sign-in service, signed in or not; it records what the game asks of it.
class Social : GGSocialGaming {
	/// <summary>
	/// Read by isSignedIn. Tests flip it mid-test to change the game's next decision.
	/// </summary>
	public bool signedIn;
	/// <summary>
	/// Each call appends its name and a space, so tests compare exact sequences such as "signIn
	/// display ".
	/// </summary>
	public string calls = "";

	/// <summary>
	/// GameTest.Reload trims underscores from field names, so "instance_" matches and is nulled.
	/// Use must therefore come after any Reload and before the scene that asks for the service.
	/// </summary>
	public static Social Use(bool signedIn) {
		Social s = new Social();
		s.signedIn = signedIn;
		instance_ = s;
		return s;
	}

	public override bool isSignedIn() { return signedIn; }
	public override void unlockAchievement(string id) { calls += "unlock " + id + " "; }
	public override void displayAchivements() { calls += "display "; }
	public override void signIn() { calls += "signIn "; }
}

// The partner plugin with a status the test sets.
class Giftiz : GGGiftizPlugin {
	/// <summary>
	/// Starts as the plugin's naked-button status. A test changes it and then posts a "status"
	/// notification so the menu reads it again.
	/// </summary>
	public string status = ButtonNaked;
	/// <summary>
	/// Counts ButtonClicked calls, one per tap that reaches the plugin.
	/// </summary>
	public int clicks;
	public override string GetButtonStatus() { return status; }
	public override void ButtonClicked() { clicks++; }
}

// One test per thing the game does, each run from where a player starts it.
public class Jobs : GameTest {
	/// <summary>
	/// Looks the camera up on every read. GameObject.Find returns only objects active in the
	/// hierarchy, so an inactive camera gives null and this throws.
	/// </summary>
	static Vector3 CameraPosition { get { return GameObject.Find("Main Camera").transform.position; } }

	/// <summary>
	/// A stage counts as unlocked only when its x scale is exactly 1. The float is compared for
	/// equality.
	/// </summary>
	static bool Active(string stage) { return GameObject.Find(stage).transform.localScale.x == 1; }

	/// <summary>
	/// The star count is read from the stage material's texture offset. For example, button1 passed
	/// with 3 stars is expected at (0.5, 0.5).
	/// </summary>
	static Vector2 StarsCell(string stage) { return GameObject.Find(stage).GetComponent<Renderer>().material.GetTextureOffset("_MainTex"); }

	/// <summary>
	/// EndsWith("") is true for every line, so an empty end counts every line that holds the image.
	/// </summary>
	static int Count(string image, string end) {
		return Shown().FindAll(delegate(string l) { return l.Contains(image) && l.EndsWith(end); }).Count;
	}

	static bool RatePromptShown() {
		// Any shown text line whose lowercase form contains "rate" counts as the prompt.
		return Shown().Exists(delegate(string l) { return l.StartsWith("text") && l.ToLower().Contains("rate"); });
	}

	[Fact]
	public void FirstLaunch_PicksCountry() {
		Load("MapScene");
		Run(0.5f);
		Assert.True(Shows("select-country-label.png"));
		Tap("china-flag.png");
		Run(1);
		// Forgetting the singletons here makes the next three checks read the country from the
		// saved files, not from memory.
		Reload();
		Assert.True(CarrerController.instance.isInitialized());
		Assert.Equal(1, CarrerController.instance.Flag());
		Assert.False(Shows("select-country-label.png"));
		Assert.True(Shows("button china-flag.png"));
	}

	[Fact]
	public void CareerMap_UnlocksShowsStarsAndScrolls() {
		// Passes button1 with 3 stars and button2 with 0. Run(4) lets the map settle the camera
		// before it is measured.
		Career(3, 0);
		Reload();
		Load("MapScene");
		Run(4);
		Assert.True(Active("button2"));
		Assert.False(Active("button3"));
		Assert.Equal(new Vector2(0.5f, 0.5f), StarsCell("button1"));
		// the camera is over the first stage not passed
		Assert.Equal(2f, CameraPosition.x, 2);
		Assert.Equal(0f, CameraPosition.z, 2);
		Vector3 start = CameraPosition, step = Vector3.zero;
		// The mouse is held while y climbs from 200 to 320 in steps of 20 over seven frames. step
		// keeps only the last frame's camera movement, which is the drag speed at release.
		for (int k = 0; k <= 6; k++) {
			Vector3 was = CameraPosition;
			Host.SetMouse(300, 200 + 20 * k, true);
			Run(1 / 30f);
			step = CameraPosition - was;
		}
		Vector3 dragged = CameraPosition;
		// The release is at the same spot as the last drag frame (200 + 20 × 6 = 320), so any
		// movement in this frame comes from the slide alone.
		Host.SetMouse(300, 320, false);
		Run(1 / 30f);
		Vector3 released = CameraPosition;
		// the slide starts at 40% of the drag's speed
		Assert.InRange((released - dragged).magnitude / step.magnitude, 0.3f, 0.5f);
		Run(1);
		Assert.True(released.z < start.z - 0.5f, "the drag scrolls");
		Assert.True(CameraPosition.z < released.z - 0.1f, "it goes on after the release");
	}

	[Fact]
	public void StagePlay_OpensDialogAndStartsMatch() {
		Career(3);
		Reload();
		Load("MapScene");
		Run(4);
		// button3 is still locked, so a tap on it must open no dialog.
		TapObject("button3");
		Run(1);
		Assert.False(Shows("dialog-play-button.png"));
		TapObject("button2");
		Run(1);
		Assert.Equal("Win against Andrei Popescu to advance to next level!", Text("Win"));
		// The origin is at the bottom left, so (900, 600) is near the top-right corner of the
		// 960×640 screen, away from the dialog's buttons.
		TapAt(900, 600);
		Run(1);
		Assert.False(Shows("dialog-play-button.png"));
		TapObject("button2");
		Run(1);
		Tap("dialog-play-button.png");
		Assert.Equal("ArcherySceen3", Scene);
		// The parameters the map handed to the match scene when play was tapped.
		MatchController.MatchParameters p = MatchController.InitParameters;
		Assert.Equal(MatchController.GameMode.GameModeCareer, p.gameMode);
		Assert.Equal("button2", p.buttonName);
		Assert.Equal(5, p.player2Flag);
	}

	[Fact]
	public void SkillsShop_BuysForCoins() {
		Career();
		// Save writes the coins to disk so they survive the Reload below.
		Player.coins = 150;
		PlayerSettings.instance.Save();
		// Nine purchases of stillness, so the shop shows it as MAX.
		for (int i = 1; i < 10; i++)
			PlayerInventory.instance.buySkill(SkillsController.instance.nextBuyableItemForKey("stillness"));
		Reload();
		Load("MapScene");
		Run(1);
		// The badge is expected before the shop opens and gone after leaving it.
		Assert.True(Shows("exclamation-badge.png"));
		Tap("skills.png");
		Run(1);
		Assert.NotNull(Text("MAX"));
		Tap("precission.png");
		Run(1);
		Assert.Equal("Train skill to Level 2 for 100 coins?", Text("Train"));
		Tap("ok-button.png");
		Run(1);
		Assert.NotNull(Text("Level 2"));
		Tap("strength.png");
		Run(1);
		Assert.NotNull(Text("Not enough coins!"));
		Tap("ok-button.png");
		Run(1);
		Tap("back-arrow.png");
		Run(1);
		Assert.False(Shows("exclamation-badge.png"));
		Reload();
		Assert.Equal(2, SkillsController.instance.LevelForKey("precission"));
		Assert.Equal(1, SkillsController.instance.LevelForKey("strength"));
		Assert.Equal(50, Player.coins);
	}

	[Fact]
	public void FacebookLike_CreditsCoinsOnce() {
		Career();
		Reload();
		Load("MapScene");
		Run(1);
		Tap("skills.png");
		Run(1);
		// Set to offline only for the first tap, to get the connection message, then set back
		// before the real likes.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("like-button.png");
		Run(1);
		Assert.NotNull(Text("Please connect to internet"));
		Tap("ok-button.png");
		Run(1);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.True(Shows("free-coins.png"));
		// The like is tapped twice, yet the coins checked after Reload are 100, a single credit.
		for (int i = 0; i < 2; i++) {
			Tap("like-button.png");
			Run(1);
			Tap("ok-button.png");
			Run(1);
		}
		Assert.Contains("OpenURL: https://www.facebook.com/", Printed);
		Assert.False(Shows("free-coins.png"));
		Reload();
		Assert.Equal(100, Player.coins);
		Assert.True(Player.playerLikedFacebookPage);
	}

	[Fact]
	public void AchievementsButton_SignsInOrShows() {
		Career();
		Reload();
		// Called after Reload, because Reload would null the instance this sets.
		Social social = Social.Use(false);
		Load("MapScene");
		Run(1);
		Tap("google-game-services-icon.png");
		Run(1);
		Assert.NotNull(Text("Sign in with Google"));
		Tap("google-sign-in.png");
		Run(1);
		Assert.Equal("signIn ", social.calls);
		social.signedIn = true;
		Tap("google-game-services-icon.png");
		Run(1);
		Assert.Equal("signIn display ", social.calls);
		Assert.Null(Text("Sign in with Google"));
	}

	[Fact]
	public void BackKey_PopsLayersThenAsksToExit() {
		Career();
		Reload();
		Load("MapScene");
		Run(1);
		Tap("skills.png");
		Run(1);
		// The first Escape only closes the skills layer. The second, with no layer left open, asks
		// to exit.
		Host.PressKey(KeyCode.Escape);
		Run(1);
		Assert.False(Shows("precission.png"));
		Assert.True(Shows("skills.png"));
		Host.PressKey(KeyCode.Escape);
		Run(1);
		Assert.NotNull(Text("Exit App?"));
		Tap("ok-button.png");
		// Run stops early once Host.quit is set, so this tap's remaining frames do not run.
		Assert.True(Host.quit);
	}

	[Fact]
	public void TipAndRatePrompt_ShowOnce() {
		Career(1);
		Reload();
		Load("MapScene");
		Run(1);
		Assert.NotNull(Text("Tip: Get more Coins"));
		Tap("ok-button.png");
		Run(1);
		// While paused no prompt may show. It must appear only after the resume.
		Host.SendApplicationPause(true);
		Run(1);
		Assert.False(RatePromptShown());
		Host.SendApplicationPause(false);
		Run(1);
		Assert.True(RatePromptShown());
		Tap("ok-button.png");
		Run(1);
		Assert.Contains("id=" + Application.bundleIdentifier, Printed);
		// Reload also resets static bools, including the once-a-run tutorial flag. The absence
		// checked below therefore comes from the saved wentToRateApp, not from memory.
		Reload();
		Assert.True(Player.wentToRateApp);
		Load("MapScene");
		Run(1);
		Host.SendApplicationPause(true);
		Host.SendApplicationPause(false);
		Run(1);
		Assert.Null(Text("Tip"));
		Assert.False(RatePromptShown());
	}

	[Fact]
	public void InProgressButton_OffersTheLike() {
		// Passes all eight stages that Career names, which is what this test expects to bring up
		// the in-progress button.
		Career(3, 3, 3, 3, 3, 3, 3, 3);
		Reload();
		Load("MapScene");
		Run(4);
		TapObject("buttonInProgress");
		Run(1);
		Assert.NotNull(Text("In Progress!"));
		Tap("ok-button.png");
		Run(1);
		Reload();
		Assert.Equal(100, Player.coins);
	}

	[Fact]
	public void PromoButtons_OpenStorePage() {
		ConfigBase.PromoListItem promo = new ConfigBase.PromoListItem();
		promo.iconName = "promo-icon.png";
		promo.packageName = "com.other.game";
		promo.badgeName = "new-badge.png";
		ConfigBase.PromoListItem plain = new ConfigBase.PromoListItem();
		plain.iconName = "plain-icon.png";
		plain.packageName = "com.plain.game";
		// one without a badge first, so the next is placed beside it
		ConfigBase.instance.promoItems.Add(plain);
		ConfigBase.instance.promoItems.Add(promo);
		Load("MenuScene");
		Run(0.5f);
		Assert.True(Shows("new-badge.png"));
		Tap("promo-icon.png");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.other.game", Printed);
		Tap("plain-icon.png");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.plain.game", Printed);
		Career();
		Load("MapScene");
		Run(4);
		Tap("plain-icon.png");
		// TrimEnd drops the newline, so EndsWith checks the URL printed by this tap.
		Assert.EndsWith("com.plain.game", Printed.TrimEnd());
		Tap("promo-icon.png");
		Assert.EndsWith("com.other.game", Printed.TrimEnd());
	}

	[Fact]
	public void Match_PlaysRoundsAtThePositions() {
		// Maxed skills go into the match that follows.
		MaxSkills();
		Load("ArcherySceen3");
		Run(1 / 30f);
		List<float> distances = new List<float>();
		bool yourTurn = false, theirTurn = false, wind = false, holder = false;
		// The delegate runs once a frame. distances keeps each new target z in the order first
		// seen, so the match must move through 3, 5 and 7.
		PlayMatch(delegate {
			float z = GameObject.Find("Target").transform.position.z;
			if (!distances.Contains(z))
				distances.Add(z);
			yourTurn |= Text("Your turn") != null;
			theirTurn |= Text("AI's turn") != null;
			wind |= Text("2.0") != null;
			// Instantiate appends "(Clone)", so this finds a holder created during play.
			holder |= GameObject.Find("Holder(Clone)") != null;
		});
		Assert.NotNull(Text("You won!"));
		Assert.Equal(new List<float> {3, 5, 7}, distances);
		Assert.True(yourTurn && theirTurn && wind && holder);
	}

	[Fact]
	public void CareerResult_SavesStarsAndGoesOn() {
		Career(3);
		MaxSkills();
		Reload();
		Load("MapScene");
		Run(4);
		TapObject("button2");
		Run(1);
		Tap("dialog-play-button.png");
		MatchController.MatchParameters p = MatchController.InitParameters;
		PlayMatch();
		DismissFinalScores();
		Run(3);
		int score = Player.score;
		// Stars come from the saved score against the thresholds. For example, a score at or above
		// pointsFor3Stars gives 3, and one below pointsFor2Stars gives 1.
		int stars = score >= p.pointsFor3Stars ? 3 : score >= p.pointsFor2Stars ? 2 : 1;
		Assert.Equal("Level Cleared! " + stars + (stars == 1 ? " Star" : " Stars"), Text("Level"));
		Assert.Equal(stars, Count("star-on.png", "alpha=1"));
		Tap("next-button.png");
		Run(4);
		Assert.Equal("MapScene", Scene);
		Assert.Equal(-1f, CameraPosition.x, 2);
		Reload();
		Assert.Equal(stars, CarrerController.instance.passedStage("button2").stars);
		// Worked through: 2 stars give 50 coins. The achievement at index 5 gives min(5, 3 + 2) =
		// 5 steps, and 1 star gives 4.
		Assert.Equal(25 * stars, Player.coins);
		AchivementsDAO saved;
		Assert.True(ProtoIO.LoadFromFile("achivements.bytes", out saved));
		Assert.Equal(Math.Min(5, 3 + stars), saved.achivements[5].numStepsCompleted);
	}

	[Fact]
	public void PauseMenu_ResumesRestartsAndLeaves() {
		// GameTest resets InitParameters for each test, so editing it here affects only this
		// test's match.
		MatchController.InitParameters.gameMode = MatchController.GameMode.GameModeCareer;
		MatchController.InitParameters.buttonName = "button1";
		Load("ArcherySceen3");
		Run(1);
		Tap("pause-button.png");
		Assert.Equal(0f, Time.timeScale);
		Tap("play-button.png");
		Assert.Equal(1f, Time.timeScale);
		MatchController first = MatchController.instance;
		Tap("pause-button.png");
		Tap("restart-button.png");
		Assert.Equal("Restart Level?", Text("Restart"));
		Tap("ok-button.png");
		// The confirmed restart must build a new MatchController, not reuse the old one.
		Assert.NotSame(first, MatchController.instance);
		Assert.Equal("ArcherySceen3", Scene);
		Tap("pause-button.png");
		Tap("menu-button.png");
		Assert.Equal("Leave to Menu?", Text("Leave"));
		Tap("ok-button.png");
		Assert.Equal("MapScene", Scene);
	}

	[Fact]
	public void Tournament_PlaysARoundFromTheMap() {
		// Passes button1 to button4, which this test expects to unlock buttonTournament1.
		Career(3, 3, 3, 3);
		MaxSkills();
		Reload();
		Load("MapScene");
		Run(4);
		TapObject("buttonTournament1");
		Run(1);
		Assert.Equal("Woodland Tournament: Win Bronze medal to advance to next level!", Text("Woodland"));
		Tap("dialog-play-button.png");
		Assert.Equal("TournamentScene", Scene);
		Run(0.5f);
		Assert.NotNull(Text("Quarter Finals"));
		Assert.Equal("Gold 0  Silver 0  Bronze 0", Text("Gold"));
		// Substring(6) drops the six characters "Next: ", leaving the opponent's name, which is
		// compared with player2Name below.
		string next = Text("Next: ").Substring(6);
		Host.PressKey(KeyCode.Escape);
		Run(0.2f);
		Assert.NotNull(Text("Forfit Tournament"));
		Tap("cancel-button.png");
		Tap("play-button.png");
		Assert.Equal("ArcherySceen3", Scene);
		MatchController.MatchParameters p = MatchController.InitParameters;
		Assert.Equal(MatchController.GameMode.GameModeTournament, p.gameMode);
		Assert.Equal("TournamentPositionsQuarter", p.location);
		Assert.Equal("buttonTournament1", p.buttonName);
		Assert.Equal(next, p.player2Name);
		PlayMatch();
		DismissFinalScores();
		Run(1);
		Assert.Equal("Next: Semi Finals", Text("Next"));
		Tap("next-button.png");
		Run(0.5f);
		Assert.Equal("TournamentScene", Scene);
		Assert.NotNull(Text("Semi Finals"));
		Assert.NotNull(Text("You  wins: 1"));
	}

	[Fact]
	public void SingleMatch_FromMenuAndBack() {
		Load("MenuScene");
		Run(0.5f);
		Tap("arcade-button.png");
		Tap("expert-difficulty.png");
		Assert.Equal("ArcherySceen3", Scene);
		MatchController.MatchParameters p = MatchController.InitParameters;
		Assert.Equal(MatchController.GameMode.GameModeSingleMatch, p.gameMode);
		Assert.Equal(PlayerInventory.Item.HardModeItem, p.difficulty);
		Assert.NotEqual(p.player1Flag, p.player2Flag);
		PlayMatch();
		// Read before the final scores are dismissed, while the result text still shows.
		bool won = Text("You won!") != null;
		DismissFinalScores();
		Run(3.5f);
		int score = Player.score;
		Assert.Equal((won ? "You won! " : "You lost! ") + "Level 1 Beginner", Text("You"));
		Assert.Equal("Score: +" + score, Text("Score"));
		// Worked through: a score of 250 gives a fill 64 wide, half of 128.
		Assert.Equal(128f * score / 500, Width("progress-fill.png"), 1);
		Run(3);
		Assert.True(RatePromptShown());
		Tap("cancel-button.png");
		Run(0.5f);
		Assert.Equal("MenuScene", Scene);
		Assert.Equal("Score: " + score, Text("Score"));
		Reload();
		Assert.Equal(won ? 25 : 0, Player.coins);
		Assert.True(score > 0);
	}

	[Fact]
	public void MainMenu_ShowsRankAndOpensModes() {
		Player.score = 1600;
		Player.coins = 100;
		PlayerSettings.instance.Save();
		TournamentController tournament = TournamentController.instance;
		// A tournament in progress is expected to add the second exclamation badge counted below.
		tournament.CreateTournament(0, 0);
		Load("MenuScene");
		Run(0.5f);
		Assert.Equal("Level 3 Apprentice", Text("Level"));
		Assert.Equal("Score: 1600", Text("Score"));
		Assert.Equal(2, Count("small-star.png", ""));
		Assert.Equal(128f * 100 / 1500, Width("progress-fill.png"), 1);
		Assert.Equal(2, Count("exclamation-badge.png", "alpha=1"));
		Assert.EndsWith("alpha=1", Line("hand.png"));
		// a lost first round ends the tournament: its badge goes
		tournament.AdvanceToNextRound();
		// Losing the first round ends the tournament, so one badge remains.
		tournament.ReportHumanScore(0, 1);
		Run(0.1f);
		Assert.Equal(1, Count("exclamation-badge.png", "alpha=1"));
		Tap("like-button.png");
		Assert.EndsWith("alpha=0", Line("free-coins.png"));
		Tap("rate-button.png");
		Assert.Contains("id=" + Application.bundleIdentifier, Printed);
		Tap("tournament-button.png");
		Assert.Equal("TournamentScene", Scene);
		Load("MenuScene");
		Run(0.5f);
		Tap("league-button.png");
		Assert.Equal("MapScene", Scene);
		Reload();
		// The 100 saved coins plus the like's 100.
		Assert.Equal(200, Player.coins);
	}

	[Fact]
	public void GiftizButton_FollowsPartnerStatus() {
		Giftiz giftiz = new Giftiz();
		// The plugin's instance field is non-public, so it is set by reflection instead of through
		// a helper like Social.Use.
		typeof(GGGiftizPlugin).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, giftiz);
		Load("MenuScene");
		Run(0.5f);
		Tap("giftiz_logo_self.png");
		Assert.Equal(1, giftiz.clicks);
		giftiz.status = GGGiftizPlugin.ButtonInvisible;
		GGNotificationCenter.instance.OnNotification("status");
		Assert.False(Shows("giftiz_logo"));
		giftiz.status = GGGiftizPlugin.ButtonBadge;
		GGNotificationCenter.instance.OnNotification("status");
		Assert.True(Shows("button giftiz_logo_badge_self.png"));
	}

	[Fact]
	public void AchievementProgress_UnlocksOnceAndSaves() {
		Social social = Social.Use(false);
		Career(1);
		MatchController.MatchParameters p = MatchController.MatchParameters.CreateDefault();
		p.gameMode = MatchController.GameMode.GameModeCareer;
		p.buttonName = "button1";
		// Reported while signed out: the finished achievement is returned, but nothing is sent to
		// the service.
		List<AchivementBase> done = AchivementsController.instance.ReportGameFinished(p, 0, 1);
		Assert.Equal("First Steps", done[0].name);
		Assert.Equal("", social.calls);
		social.signedIn = true;
		// The same achievement is not returned twice. By the third report exactly one unlock has
		// been sent, and the saved file shows the step as completed and reported.
		Assert.Empty(AchivementsController.instance.ReportGameFinished(p, 0, 1));
		AchivementsController.instance.ReportGameFinished(p, 0, 1);
		Assert.Equal("unlock YOUR_ACHIEVEMENT_ID_01 ", social.calls);
		AchivementsDAO saved;
		Assert.True(ProtoIO.LoadFromFile("achivements.bytes", out saved));
		Assert.Equal(1, saved.achivements[0].numStepsCompleted);
		Assert.Equal(1, saved.achivements[0].numStepsReported);
	}
}
