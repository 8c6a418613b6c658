/*
 * Builds the menu scene's two screens and switches between them: arcade hides the main menu and
 * shows the difficulty select, while league and tournament load their own scenes. Picking a
 * difficulty fills MatchController.InitParameters before the game scene loads. Update refreshes
 * the menu's badges and tutorial every frame from the skill, tournament and career controllers,
 * and turns the back key into closing the select or quitting.
 */
using UnityEngine;

/// <summary>
/// The menu scene's start: creates the main menu and the difficulty select and joins their events.
/// </summary>
public class MenuMain : MonoBehaviour {
	MainMenuLayer menu;
	DifficultySelectLayer difficultySelect;

	void Start() {
		// The three toolkits are found by GameObject name, and both layers draw from them.
		UIToolkit sprites = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		UIToolkit sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		UIToolkit fonts = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();

		menu = new MainMenuLayer();
		menu.Init(sprites, sprites2, fonts);
		menu.onArcade += () => {
			ShowDifficultySelect(true);
		};
		menu.onLeague += () => {
			Application.LoadLevel("MapScene");
		};
		menu.onTournament += () => {
			Application.LoadLevel("TournamentScene");
		};
		menu.onRate += () => {
			GGSupportMenu.instance.OpenStoreUrl(Application.bundleIdentifier, ConfigBase.instance.rateProvider);
		};
		menu.onLike += () => {
			GGSupportMenu.instance.showFacebookLike();
			// The reward is hidden or shown from the saved like flag, read right after the like
			// page opens.
			menu.hideLikeReward(PlayerSettings.instance.Model.playerLikedFacebookPage);
		};

		difficultySelect = new DifficultySelectLayer();
		difficultySelect.Init(sprites, sprites2);
		difficultySelect.onBack += () => {
			ShowDifficultySelect(false);
		};
		difficultySelect.onDifficultySelect += PlaySingleMatch;
		// Starts hidden, so only the main menu shows until arcade is picked.
		difficultySelect.hidden = true;
	}

	/// <summary>
	/// Keeps exactly one of the two layers visible.
	/// </summary>
	void ShowDifficultySelect(bool show) {
		menu.hidden = show;
		difficultySelect.hidden = !show;
	}

	void PlaySingleMatch(PlayerInventory.Item difficulty) {
		int flags = GameConstants.Instance.FlagsFilenames.Length;
		int flag = CarrerController.instance.Flag();
		// Any flag but the player's.
		int opponent = (flag + Random.Range(1, flags)) % flags;
		MatchController.MatchParameters parameters = MatchController.MatchParameters.CreateDefault();
		parameters.difficulty = difficulty;
		parameters.player1Flag = flag;
		parameters.player2Flag = opponent;
		parameters.player2Name = LeagueController.instance.NameForFlag(opponent);
		// The parameters are stored in the static field before the game scene is loaded.
		MatchController.InitParameters = parameters;
		GameConstants.Instance.LoadGameScene();
	}

	void Update() {
		TournamentController tournament = TournamentController.instance;
		menu.showLeagueExclamationBadge(SkillsController.instance.isAnyItemBuyable());
		menu.showTournamentExclamationBadge(tournament.IsTournamentCreated() && !tournament.isTournamentComplete());
		menu.showTutorial(!CarrerController.instance.isInitialized());

		// Back closes the difficulty select, else leaves the game.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// The select's hidden flag tells which layer is on screen.
			if (!difficultySelect.hidden)
				ShowDifficultySelect(false);
			else
				Application.Quit();
		}
	}
}
