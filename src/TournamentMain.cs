/*
 * Runs the tournament menu scene. Awake makes sure a tournament exists, creating a Friendly one
 * with the career flag if needed, and Start builds the background, a hidden yes/no forfeit dialog
 * and the tournament layer, then wires up the layer's back and play events. Play copies the next
 * opponent's data into match parameters and loads the tournament's stage scene. Back, from the
 * layer or the Escape key, goes straight to the map once the tournament is complete and otherwise
 * shows the dialog.
 */
using UnityEngine;

public class TournamentMain : MonoBehaviour {
    UIToolkit sprites;
    UIToolkit sprites2;
    UIToolkit fonts;
    UIText futura14;
    UIText futura19;

    MatchController.MatchParameters parameters;

    TournamentLayer tournamentLayer;
    DialogLayer dialog;

    void Awake() {
        // Time scale is set back to 1 so this scene runs at normal speed even if an earlier scene
        // paused or slowed time.
        Time.timeScale = 1.0f;

        TournamentController tournamentController = TournamentController.instance;
        if (!tournamentController.IsTournamentCreated())
        {
            tournamentController.CreateTournament((int)TournamentController.Tournaments.Friendly, CarrerController.instance.Flag());
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void Start() {
        // initialize Toolkits
        sprites = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
        sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
        fonts = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();

        futura14 = new UIText(fonts, "futura-14", "futura-14.png");
        futura19 = new UIText(fonts, "futura-19", "futura-19.png");

        // declarations

        parameters = new MatchController.MatchParameters();

        // DIALOGS
        dialog = new DialogLayer();
        dialog.Init(fonts, sprites, null, DialogLayer.Style.YesNo);
        dialog.SetText("Forfit Tournament and go back?");
        dialog.hidden = true;

        UISprite backgroundSprite = sprites2.addSprite("menu-background.png", 0, 0, 10);
        Vector3 newScale = backgroundSprite.scale;
        // Each axis is scaled to screen size over sprite size, with a floor of 1, so the
        // background is stretched to cover the screen but never shrunk; the two axes can differ,
        // so its aspect ratio is not kept.
        newScale.x = Mathf.Max(Screen.width / backgroundSprite.width, 1);
        newScale.y = Mathf.Max(Screen.height / backgroundSprite.height, 1);
        backgroundSprite.scale = newScale;

        dialog.onDialogDone += (bool success) => {
            // The dialog is hidden after either answer, and only a yes leaves the scene.
            dialog.hidden = true;

            if (success) {
                Application.LoadLevel("MapScene");
            }
        };


        // TOURNAMENT LAYER
        tournamentLayer = new TournamentLayer();
        tournamentLayer.Init(sprites, sprites2, fonts, futura14, futura19);
        tournamentLayer.onBack += () => {
            GoBack();
        };
        tournamentLayer.onPlay += Play;

        Ads.instance.hideBanner(true);
    }

    private void Play() {
        TournamentController tournament = TournamentController.instance;
        var opponent = tournament.NextOpponent();
        parameters.gameMode = MatchController.GameMode.GameModeTournament;
        parameters.player1Flag = tournament.humanPlayer().flag;
        parameters.player2Flag = opponent.flag;
        parameters.player2Name = LeagueController.instance.NameForFlag(opponent.flag);
        parameters.difficulty = StageButton.StageParams.toDifficulty(opponent.difficulty);
        parameters.location = tournament.CurrentLevelLocation();
        parameters.buttonName = tournament.ButtonName();
        // The parameters are handed over through the static MatchController.InitParameters before
        // the stage scene loads, because this scene's objects are gone once it has loaded.
        MatchController.InitParameters = parameters;
        Application.LoadLevel(tournament.StageName());
    }

    private void GoBack() {
        if (TournamentController.instance.isTournamentComplete()) {
            Application.LoadLevel("MapScene");
        }
        else {
            dialog.hidden = false;
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GoBack();
        }
    }
}
