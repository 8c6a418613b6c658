/*
 * Start reads the static InitParameters, wires the UI events, finds the ShootingPositions object
 * that the location names and skins both archers. It then either stops at the career star gate or
 * calls StartRound. Each round places the target, holders, archers and camera, and NextTurn has
 * the current shooter fire. Every landed arrow calls OnArrowLanded, whose AfterShot chooses the
 * next arrow, the opponent's turn, the next round or the final score. Dismissing the final score
 * pays coins and records stars, and LoadNextLevel picks the next scene. The shooter index and the
 * score arrays are shared by all of these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a match: rounds at the positions that InitParameters.location names, the human and the
/// AI shooting in turn, then the end for the game mode.
/// </summary>
public class MatchController : MonoBehaviour
{
	public enum GameMode
	{
		GameModeSingleMatch,
		GameModeCareer,
		GameModeTournament
	}

	public class MatchParameters
	{
		public GameMode gameMode;
		public string buttonName;
		public string location;
		public PlayerInventory.Item difficulty;
		public int player1Flag;
		public int player2Flag;
		public string player2Name;
		public int numberOfStarsRequiredToPlay;
		public int windStrength;
		public int numArrows;
		public int pointsFor2Stars;
		public int pointsFor3Stars;

		/// <summary>
		/// A single match with the stage defaults of StageButton.StageParams.
		/// </summary>
		public static MatchParameters CreateDefault()
		{
			StageButton.StageParams s = new StageButton.StageParams();
			MatchParameters p = new MatchParameters();
			p.gameMode = GameMode.GameModeSingleMatch;
			p.buttonName = s.buttonName;
			p.location = s.location;
			p.difficulty = StageButton.StageParams.toDifficulty(s.difficulty);
			p.player2Flag = s.opponentFlag;
			p.player2Name = s.opponentName;
			p.numberOfStarsRequiredToPlay = s.numberOfStarsToPlay;
			p.windStrength = s.wind;
			p.numArrows = s.arrows;
			p.pointsFor2Stars = s.pointsFor2Stars;
			p.pointsFor3Stars = s.pointsFor3Stars;
			return p;
		}
	}

	/// <summary>
	/// Static, so it outlives scene loads. The caller sets it before loading the match scene.
	/// </summary>
	public static MatchParameters InitParameters = MatchParameters.CreateDefault();
	/// <summary>
	/// Set in Awake so that arrows can report to this match through it.
	/// </summary>
	public static MatchController instance;

	// Set in the scene
	public Target target;
	public PlayerBase player;
	public AIController opponent;
	public Camera sceneCamera;

	public ShootingPositions shootingPositions;
	public int round;
	public int numArrowsPerRound;
	public int requiredRoundScore;
	public int wind;
	public MatchUI ui;
	// Holders and arrows of the current round
	public List<GameObject> roundObjects = new List<GameObject>();

	/// <summary>
	/// 0 is the human and 1 is the opponent; it indexes each score array.
	/// </summary>
	int shooter;
	/// <summary>
	/// Totals run across all rounds, while roundScores and roundArrows are replaced in each
	/// StartRound.
	/// </summary>
	int[] totals = new int[2];
	int[] roundScores = new int[2];
	int[] roundArrows = new int[2];
	bool passed;
	/// <summary>
	/// Set once the final scores are dismissed. LoadNextLevel uses it to tell a tournament match
	/// left before its end.
	/// </summary>
	bool finished;

	void Awake() {
		instance = this;
	}

	void Start() {
		// onPause sets the global Time.timeScale to 0, so it is restored here.
		Time.timeScale = 1f;
		MatchParameters p = InitParameters;

		ui = MatchUI.Create();
		ui.Init(p.player1Flag, p.player2Flag);
		ui.onPause += delegate { Time.timeScale = 0f; };
		ui.onResume += delegate { Time.timeScale = 1f; };
		ui.onFinalScoresDismissed += OnFinalScoresDismissed;
		ui.onRateComplete += LoadNextLevel;
		ui.gameDoneDialog.onDone += LoadNextLevel;

		// The location must name an object carrying ShootingPositions; otherwise GetComponent is
		// called on null and throws.
		shootingPositions = GameObject.Find(p.location).GetComponent<ShootingPositions>();

		// The opponent takes a fallback look when both archers would look alike.
		Texture t1 = GameConstants.Instance.PlayerTextureForFlag(p.player1Flag, false);
		Texture t2 = GameConstants.Instance.PlayerTextureForFlag(p.player2Flag, false);
		if (t1.name == t2.name) {
			t2 = GameConstants.Instance.PlayerTextureForFlag(p.player2Flag, true);
		}
		player.renderer.material.mainTexture = t1;
		opponent.renderer.material.mainTexture = t2;
		opponent.SetDifficulty(p.difficulty);

		int stars = CarrerController.instance.TotalStars();
		if (p.gameMode == GameMode.GameModeCareer && stars < p.numberOfStarsRequiredToPlay) {
			// Its OK goes back to the map through LoadNextLevel.
			ui.ShowNotEnoughStarsDialog(stars, p.numberOfStarsRequiredToPlay);
			return;
		}
		StartRound(0);
	}

	void StartRound(int r) {
		round = r;
		// Removes the previous round's holders before this round's are made.
		foreach (GameObject o in roundObjects) {
			Destroy(o);
		}
		roundObjects.Clear();

		ShootingPositions.GamePosition pos = shootingPositions.positionForRound(round);
		Vector3 archerPos = pos.archerPos.position;
		Vector3 dir = (pos.targetPos.position - archerPos).normalized;
		// The target goes along the archer-to-target direction at the position's distance, which
		// can differ from targetPos itself.
		target.transform.position = archerPos + dir * pos.distanceForPosition();
		pos.CreateStage(target, roundObjects, shootingPositions.holderPrefab);

		// The archers stand side by side, facing the target.
		Vector3 side = new Vector3(dir.z, 0, -dir.x).normalized * 0.5f;
		player.transform.position = archerPos + side;
		opponent.transform.position = archerPos - side;
		player.RotateToTarget(target.transform);
		opponent.RotateToTarget(target.transform);
		sceneCamera.transform.position = archerPos - dir * 2f + Vector3.up * 1.6f;
		sceneCamera.transform.rotation = Quaternion.LookRotation(target.transform.position - sceneCamera.transform.position);

		// A tournament's parameters name no arrows; the position's count is used then.
		numArrowsPerRound = InitParameters.numArrows > 0 ? InitParameters.numArrows : pos.numArrows;
		requiredRoundScore = pos.roundScore(numArrowsPerRound);
		// A wind strength of 0 means the position's wind applies.
		wind = InitParameters.windStrength != 0 ? InitParameters.windStrength : pos.windSpeed;
		ui.showWindArrow(wind, Color.white);

		roundScores = new int[2];
		roundArrows = new int[2];
		shooter = 0;
		// NextTurn runs once the message has shown.
		ui.showMessage("Round " + (round + 1), 1f, NextTurn);
	}

	void NextTurn() {
		string text = shooter == 0 ? "Your turn" : InitParameters.player2Name + "'s turn";
		ui.showMessage(shooter, text, delegate { Shooter().ShootArrow(); });
	}

	PlayerBase Shooter() {
		return shooter == 0 ? player : opponent;
	}

	public int RoundScore() {
		return roundScores[shooter];
	}

	public int RoundArrowsFired() {
		return roundArrows[shooter];
	}

	/// <summary>
	/// Called by an arrow where it lands; a miss scores 0.
	/// </summary>
	public void OnArrowLanded(int score) {
		// The score goes to both the round and the match total, and both totals are shown.
		roundScores[shooter] += score;
		roundArrows[shooter]++;
		totals[shooter] += score;
		ui.showScore(totals[0], totals[1]);
		// WaitForSeconds uses scaled time, so a pause holds the next step.
		StartCoroutine(AfterShot());
	}

	IEnumerator AfterShot() {
		yield return new WaitForSeconds(1f);
		// Checked in order: more arrows for this shooter, then the human's turn handed to the
		// opponent, then the next round if positions remain, else the match ends.
		if (roundArrows[shooter] < numArrowsPerRound) {
			Shooter().ShootArrow();
		} else if (shooter == 0) {
			shooter = 1;
			NextTurn();
		} else if (round + 1 < shootingPositions.gamePositions.Count) {
			StartRound(round + 1);
		} else {
			ui.hideWindArrow();
			ui.showFinalScore(totals[0], totals[1]);
		}
	}

	// Coins: 25 for each star won in this match (a tournament's medal stars when it ends); a
	// won single match counts as one star.
	void OnFinalScoresDismissed() {
		MatchParameters p = InitParameters;
		PlayerSettings settings = PlayerSettings.instance;
		int score = totals[0];
		// A tie counts as a loss.
		bool won = score > totals[1];
		finished = true;
		// Rank and progress are read before the score is added, so the dialog can show progress
		// before and after.
		int rank = settings.Rank();
		float progressBefore = settings.RankProgress();
		settings.Model.score += score;

		int prevStars = 0;
		int stars = 0;
		int coins = 0;
		if (p.gameMode == GameMode.GameModeSingleMatch) {
			coins = won ? 25 : 0;
			settings.Model.coins += coins;
			settings.Save();
			// A rank gained shows the bar as full.
			float progressAfter = settings.Rank() > rank ? 1f : settings.RankProgress();
			string text = (won ? "You won! " : "You lost! ") + "Level " + (settings.Rank() + 1) + " " + settings.NameForRank(settings.Rank());
			ui.ShowSccessDialog(text, score, coins, progressBefore, progressAfter, delegate {
				if (settings.CanAskForRateAppOnStart()) {
					ui.showRateLayer();
				} else {
					LoadNextLevel();
				}
			});
			return;
		}

		string buttonName = p.buttonName;
		bool record = true;
		if (p.gameMode == GameMode.GameModeTournament) {
			TournamentController tournament = TournamentController.instance;
			// Advancing first keeps the bracket right for the human's report.
			tournament.AdvanceToNextRound();
			tournament.ReportHumanScore(score, totals[1]);
			// Until the tournament is complete, no stars are recorded, no coins are paid and
			// passed stays false.
			record = tournament.isTournamentComplete();
			if (record) {
				// Gold (ranking 0) is 3 stars, silver 2, bronze 1.
				int ranking = tournament.humanRanking();
				// Rankings of 3 and below get 0 stars.
				stars = ranking < 3 ? 3 - ranking : 0;
				buttonName = tournament.ButtonName();
			}
		} else if (won) {
			// With the map's difficulty 1 the thresholds are 105 and 135, so a winning score of
			// 120 gives 2 stars.
			stars = score >= p.pointsFor3Stars ? 3 : (score >= p.pointsFor2Stars ? 2 : 1);
		}

		if (record) {
			CarrerStageDAO stage = CarrerController.instance.passedStage(buttonName);
			// Read before PassStage updates the record, so the dialog and achievements compare old
			// and new stars.
			prevStars = stage == null ? 0 : stage.stars;
			// Paid on each completion, whether or not the stars beat prevStars.
			coins = 25 * stars;
			CarrerController.instance.PassStage(buttonName, stars);
			AchivementsController.instance.ReportGameFinished(p, prevStars, stars);
		}
		passed = stars > 0;
		settings.Model.coins += coins;
		settings.Save();

		if (p.gameMode == GameMode.GameModeTournament) {
			ui.ShowDialogForTournament(TournamentController.instance, coins, prevStars, stars);
		} else {
			ui.ShowGameDoneDialog(prevStars, stars, coins);
		}
	}

	public void LoadNextLevel() {
		MatchParameters p = InitParameters;
		if (p.gameMode == GameMode.GameModeSingleMatch) {
			Application.LoadLevel("MenuScene");
			return;
		}
		string buttonName = p.buttonName;
		if (p.gameMode == GameMode.GameModeTournament) {
			TournamentController tournament = TournamentController.instance;
			// Not finished means the final scores were never dismissed.
			if (!finished) {
				// Leaving a tournament match counts as a loss.
				tournament.AdvanceToNextRound();
				tournament.ReportHumanScore(0, 1);
			}
			// An unfinished bracket returns to the tournament scene for its next match.
			if (!tournament.isTournamentComplete()) {
				Application.LoadLevel("TournamentScene");
				return;
			}
			buttonName = tournament.ButtonName();
		}
		// Tells the map which stage was played and whether it was passed.
		CareerMain.InitParams.playedButtonName = buttonName;
		CareerMain.InitParams.passed = passed;
		Application.LoadLevel("MapScene");
	}
}
