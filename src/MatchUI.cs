/*
 * Builds and drives the in-match HUD on UIToolkit: score board with flags, aim reticle, on-screen
 * controller with a hand hint, wind gauge, countdown timer, pause menu, a shared yes/no/ok dialog,
 * a rate prompt, and success, game-done and message overlays. Init creates every sprite and layer
 * that the other methods and Update use, so it must run before the first frame. Update runs the
 * per-frame work: aim shrink, hand ping-pong, final-score dismissal and the progress-bar lerp.
 * Results go back to the caller through the onPause, onResume, onRateComplete and
 * onFinalScoresDismissed events, which are invoked without null checks, and through completion
 * delegates handed to the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchUI : MonoBehaviour {
	// Dialog tags
	private const int TAG_GO_TO_MENU = 0;
	private const int TAG_RESTART = 1;
	private const int TAG_CALL_DELEGATE = 2;

	// Toolkits
	public UIToolkit spritesToolkit;
	public UIToolkit sprites2Toolkit;
	public UIToolkit fontsToolkit;

	// Fonts
	public UIText font;

	// Aim
	private bool waitForTouch = false;
	/// <summary>
	/// Counts down after showFinalScore, and taps are ignored until it reaches zero, so a tap still
	/// held from play does not dismiss the scores at once.
	/// </summary>
	private float waitForTouchInActiveTimeout = 0f;
	private float waitForTouchInActiveDelay = 0.5f;
	private UISprite aim;

	// Controller
	private UISprite hand;
	/// <summary>
	/// Runs from 0 to 1 and back, with the sign giving the direction, so the hand moves to and fro
	/// over the controller.
	/// </summary>
	private float handAnimTime = 0f;
	private float handAnimTimeSign = 1f;
	private Vector3 handAnimDisplace;
	/// <summary>
	/// Captured in Init once the hand is placed on the controller, and used as the fixed start of
	/// the hand's lerp.
	/// </summary>
	private Vector3 handPositionOnControllerCenter;
	public UISprite controller;
	private Vector3 controllerScale;

	// Game done
	public GameDoneDialog gameDoneDialog;

	private bool waitForMouseDown = false;
	public delegate void OnCompleteDelegate();
	
	public delegate void OnFinishDelegate();
	/// <summary>
	/// Called at most once by Update on the next left mouse press while waitForMouseDown is set,
	/// then cleared.
	/// </summary>
	private OnFinishDelegate onWaitForMouseDown = null;

	public WindGaugeLayer windLayer;

	public DialogLayer dialog;
	private UISprite dialogSprite;

	// Dialog
	private UISprite stars;
	private UITextInstance scoreText;
	private UIText bigFont;
	
	// Fonts
	UIText futura19;
	UIText futura14;

	// Pause Menu
	private LayerBase pauseMenu;
	private RateAppLayer rateLayer;

	// Score
	private ScoreLayer scoreLayer;

	// Success dialog
	private SuccessDialog successDialog;
	private UITextInstance newLevelReached;

	// Dialog
	private LayerBase.OnClickActionWithTag dialogDelegate;

	// Messages
	private List<UISprite> flags = new List<UISprite>();
	private UISprite lineBackground;
	private UITextInstance bigText;

	// Score field
	private UITextInstance player1ScoreLabel;
	private UITextInstance player2ScoreLabel;

	// Timer field
	private UITextInstance timer;

	// Animated progress value
	private float progressTime = 0.0f;
	/// <summary>
	/// Set by animateProgress and used by Update to move successDialog.progress from start to end
	/// over progressDuration seconds.
	/// </summary>
	private float progressDuration;
	private float progressStartVal;
	private float progressEndVal;
	private bool inProgressAnimation = false;

	/// <summary>
	/// Base scale that Init computes for the aim. SetAimVisible scales from it, and Update lerps
	/// aimScaleTime from 0 to 1 at aimScaleSpeed per second, so the shrink lasts 1 / 2 = 0.5 s.
	/// </summary>
	private Vector3 smallestAimScale;
	private Vector3 startAimScaleFactor;
	private Vector3 endAimScaleFactor;
	private float aimScaleTime = 0.0f;
	private float aimScaleSpeed = 2.0f;

	/// <summary>
	/// Adds the component to a new GameObject. The caller still has to call Init before anything
	/// else.
	/// </summary>
	public static MatchUI Create() {
		GameObject gameObject = new GameObject("MatchUI");
		return gameObject.AddComponent<MatchUI>();
	}

	/// <summary>
	/// The aim starts at twice its target size and Update shrinks it to the target. Example:
	/// finalScaleFactor 1.5 on a smallest scale (4, 4, 1) gives end (6, 6, 1) and start (12, 12,
	/// 1). z is reset because the multiplications would scale it too. Clearing aimScaleTime
	/// restarts the shrink.
	/// </summary>
	public void SetAimVisible(float finalScaleFactor) {
		Debug.Log("Aim visible");
		endAimScaleFactor = smallestAimScale * finalScaleFactor;
		startAimScaleFactor = 2 * endAimScaleFactor;
		startAimScaleFactor.z = endAimScaleFactor.z = smallestAimScale.z;
		aimScaleTime = 0f;
		SetAimScale(startAimScaleFactor);
		AimVisible(true);
	}
	
	public void AimVisible(bool visible) {
		// The hidden flag changes right away, and only the alpha runs a 0.1 s linear tween.
		aim.hidden = !visible;
		float toAlpha = visible ? 1f : 0f;
		float duration = 0.1f;
		aim.alphaTo(duration, toAlpha, Easing.Linear.easeIn);
	}

	/// <summary>
	/// Only stores the animation state; Update does the interpolation on later frames.
	/// </summary>
	private void animateProgress(float duration, float start, float end) {
		progressTime = 0.0f;
		progressDuration = duration;
		progressStartVal = start;
		progressEndVal = end;
		inProgressAnimation = true;
	}

	// Init with flags from GameConstants
	public void Init(int flag1, int flag2) {
		// Each toolkit is found by the name of its GameObject, so those objects must exist in the
		// scene.
		fontsToolkit = GameObject.Find ("UIToolkit-Fonts").GetComponent<UIToolkit>();
		spritesToolkit = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		sprites2Toolkit = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		
		// font and futura19 are the same instance.
		font = new UIText(fontsToolkit, "futura-19", "futura-19.png");
		futura19 = font;
		futura14 = new UIText(fontsToolkit, "futura-14", "futura-14.png");

		gameDoneDialog = new GameDoneDialog();
		gameDoneDialog.Init(spritesToolkit, font, this);
		gameDoneDialog.hidden = true;

		scoreLayer = new ScoreLayer();
		scoreLayer.init(spritesToolkit, sprites2Toolkit, fontsToolkit, font, flag1, flag2);
		scoreLayer.hidden = true;

		timer = font.addTextInstance(string.Empty, 0, 0);
		timer.hidden = true;

		lineBackground = spritesToolkit.addSprite("line-background.png", 0, 0);
		// Stretches the message background across the full screen width and keeps its height.
		lineBackground.setSize(Screen.width, lineBackground.height);
		lineBackground.hidden = true;

		// The score labels are created here, so this must come before any showScore call.
		CreateScoreBoard(flag1, flag2);
		showScore(0, 0);

		aim = sprites2Toolkit.addSprite("target.png", 0, 0);

		var scale = aim.localScale;
		// Uniform scale so the sprite's shorter side spans the longer screen side. Example: a
		// 1024x768 screen and a 256x256 target give 1024 / 256 = 4.
		scale.x = scale.y = Mathf.Max(Screen.width, Screen.height) / Mathf.Min(aim.width, aim.height);

		aim.localScale = scale;
		smallestAimScale = scale;
		// Centres the aim. Every pixelsFrom call in this class divides its pixel offsets by
		// UI.scaleFactor.
		aim.pixelsFromTopLeft((int)((Screen.height - aim.height) * 0.5f / UI.scaleFactor), (int)((Screen.width - aim.width) * 0.5f / UI.scaleFactor));
		aim.hidden = true;

		controller = sprites2Toolkit.addSprite("controller.png", 0, 0);

		scale = controller.localScale;
		// Scales the controller to a quarter of the screen width. Example: 1024 wide with a 128-px
		// sprite gives 2.
		scale.x = scale.y = Screen.width * 0.25f / controller.width;
		
		controller.localScale = scale;
		// Centred horizontally, with its top placed at 90% of the free vertical space, near the
		// bottom edge.
		controller.pixelsFromTopLeft((int)((Screen.height - controller.height) * 0.9f / UI.scaleFactor), (int)((Screen.width - controller.width) * 0.5f / UI.scaleFactor));
		controllerScale = controller.localScale;

		controller.hidden = true;

		hand = spritesToolkit.addSprite("hand.png", 0, 0);
		// Puts the hand at the controller's centre using the controller's position, so the
		// controller must be placed first. localPosition.y is negated to get the distance from the
		// top.
		hand.pixelsFromTopLeft((int)((-controller.localPosition.y + controller.height * 0.5f) / UI.scaleFactor), (int)((controller.localPosition.x + controller.width * 0.5f) / UI.scaleFactor));
		hand.hidden = true;

		handPositionOnControllerCenter = hand.localPosition;
		// The hand moves between its centre spot and an offset of (+20, -20) points scaled by
		// UI.scaleFactor.
		handAnimDisplace = new Vector3(20 * UI.scaleFactor, -20 * UI.scaleFactor, 0f);

		// Index 0 is player 1 and index 1 is player 2, matching the playerIndex passed to
		// showMessage.
		flags.Add (spritesToolkit.addSprite(GameConstants.Instance.FlagFilename(flag1), 0, 0));
		flags.Add (spritesToolkit.addSprite(GameConstants.Instance.FlagFilename(flag2), 0, 0));
		
		foreach (UISprite flag in flags)
		{
			flag.hidden = true;
		}
		
		windLayer = new WindGaugeLayer();
		windLayer.Init(sprites2Toolkit, futura14);
		windLayer.hidden = true;
		
		bigText = futura19.addTextInstance(string.Empty, 0f, 0f);
		
		Color textColor = new Color(0.2627451f, 0.27450982f, 0.21176471f);
		bigText.color = textColor;
		bigText.hidden = true;

		dialog = new DialogLayer();
		// The one dialog serves the yes/no prompts and, through ShowOkWithText, the OK messages.
		dialog.Init(fontsToolkit, spritesToolkit, null, DialogLayer.Style.YesNo);
		dialog.hidden = true;

		// Every close hides the dialog and calls hidePauseMenu, which fires onResume, whatever the
		// tag and answer are.
		dialog.onDialogDone +=delegate(bool success) {
			dialog.hidden = true;
			hidePauseMenu();
			
			Debug.Log("Dialog success " + success);
			
			// The tag chooses the action when the dialog closes. TAG_CALL_DELEGATE calls the stored
			// delegate once and then clears it, TAG_RESTART reloads the current scene only on yes,
			// and anything else, including TAG_GO_TO_MENU, loads the next level only on yes.
			if (dialog.tag == TAG_CALL_DELEGATE) {
				if (dialogDelegate != null) {
					// The delegate always receives TAG_CALL_DELEGATE here. Clearing it makes it a
					// one-shot.
					dialogDelegate(dialog.tag);
					dialogDelegate = null;
				}
			}
			else if (dialog.tag == TAG_RESTART) {
				if (success == true) {
					// Reloading the loaded scene's index restarts the level.
					Application.LoadLevel(Application.loadedLevel);
				}
			}
			else {
				// Exit actions
				if (success == true) {
					MatchController.instance.LoadNextLevel();
				}
			}
		};
		// Pause menu layers		
		int dy = 10;
		
		pauseMenu = new LayerBase();
		
		// Resume button
		UIButton resumeButton = UIZoomButton.create(sprites2Toolkit, "play-button.png", "play-button.png", 0, 0);
		resumeButton.positionCenter();
		resumeButton.onTouchUpInside += delegate(UIButton a) {
			hidePauseMenu();
		};

		// Restart is offered only in single match and career modes.
		if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeSingleMatch || MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeCareer) {
			// Restart button
			UIButton restartButton = UIZoomButton.create(sprites2Toolkit, "restart-button.png", "restart-button.png", 0, 0);
			// Places the button left of centre by half the combined width of the two buttons plus
			// dy, so it sits beside the centred resume button.
			restartButton.pixelsFromCenter(0, -(int)((restartButton.width + resumeButton.width) / UI.scaleFactor * 0.5 + dy), UIyAnchor.Center, UIxAnchor.Center);

			restartButton.onTouchUpInside += delegate(UIButton a) {
				dialog.tag = TAG_RESTART;
				dialog.ShowYesNoWithText("Restart Level?");
				
				Vector3 localPosition = dialog.localPosition;
				// Sets x and y to zero so the dialog shows in place with no slide.
				localPosition.x = localPosition.y = 0;
				dialog.localPosition = localPosition;
				
				dialog.hidden = false;
			};

			pauseMenu.addChild(restartButton);
		}

		// Exit button
		UIButton exitButton = UIZoomButton.create(sprites2Toolkit, "menu-button.png", "menu-button.png", 0, 0);
		exitButton.pixelsFromCenter(0, (int)(resumeButton.width / UI.scaleFactor * 0.5 + dy), UIyAnchor.Center, UIxAnchor.Left);		
		exitButton.onTouchUpInside += delegate(UIButton a){
			// A single match exits to the menu with no prompt. Other modes ask first, and
			// tournaments warn that the match counts as a loss.
			if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeSingleMatch) {
				Application.LoadLevel("MenuScene");
			} else {
				// Only hides the menu, so onResume is not fired yet. The game stays paused until
				// the dialog closes and its handler calls hidePauseMenu.
				pauseMenu.hidden = true;
				dialog.tag = TAG_GO_TO_MENU;
				if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeTournament) {
					dialog.ShowYesNoWithText("If you leave now this game will count as a lose and you will lose all points and progress in tournament! Leave?");
				}else {
					dialog.ShowYesNoWithText("Leave to Menu?");
				}

				Vector3 localPosition = dialog.localPosition;
				localPosition.x = localPosition.y = 0;
				dialog.localPosition = localPosition;

				dialog.hidden = false;
			}
		};
		pauseMenu.addChild (resumeButton, exitButton);
		pauseMenu.hidden = true;
		
		UIButton pauseMenuButton = UIZoomButton.create(sprites2Toolkit, "pause-button.png", "pause-button.png", 0, 0);
		
		// Holds only the pause button and is not kept in a field.
		LayerBase pauseControlLayer = new LayerBase();
		pauseMenuButton.pixelsFromBottomRight(0, 0, UIyAnchor.Bottom, UIxAnchor.Right);
		
		// The pause button toggles the menu. Each change fires onPause or onResume.
		pauseMenuButton.onTouchUpInside += delegate(UIButton a) {
			Debug.Log ("On pause");
			if (pauseMenu.hidden == true) {
				showPauseMenu();
			} else {
				hidePauseMenu();
			}
		};
		
		pauseControlLayer.addChild(pauseMenuButton);
		
		rateLayer = new RateAppLayer();
		rateLayer.Init(fontsToolkit, spritesToolkit);
		// On close the game resumes, the layer hides, and onRateComplete fires. Both events need
		// subscribers by then.
		rateLayer.onDialogDone += delegate(bool success) {
			onResume();
			rateLayer.hidden = true;
			onRateComplete();
		};
		rateLayer.hidden = true;

		successDialog = new SuccessDialog();
		successDialog.Init(spritesToolkit, sprites2Toolkit, fontsToolkit);
		successDialog.hidden = true;

		// The 75-point font is used only for the dialog's score text.
		bigFont = new UIText(fontsToolkit, "futura-75", "futura-75.png");

		// Stars
		dialogSprite = spritesToolkit.addSprite("dialog.png", 0, 0);
		dialogSprite.centerize();
		dialogSprite.positionCenter();
		dialogSprite.hidden = true;

		stars = spritesToolkit.addSprite("dialog-stars.png", 0, 0);
		stars.centerize();
		// Offset from the centre by a fifth of the dialog sprite's height.
		stars.pixelsFromCenter((int)(-dialogSprite.height * 0.2f / UI.scaleFactor), 0);
		stars.hidden = true;

		scoreText = bigFont.addTextInstance("100", 0, 0, 1, 0, new Color(0.2627451f, 0.27450982f, 0.21176471f));
		scoreText.alignMode = UITextAlignMode.Center;
		scoreText.positionCenter();
		scoreText.hidden = true;
		showScore(0, 0);

		// Puts the wind gauge dy points below the score text's position, dy points in from the
		// left.
		windLayer.pixelsFromTopLeft((int)((-scoreText.localPosition.y + dy * UI.scaleFactor) / UI.scaleFactor), dy * UI.scaleFactor / UI.scaleFactor);
	}
	
	/// <summary>
	/// The tag makes closing the dialog call d, and the dialog then slides up from below the
	/// screen.
	/// </summary>
	public void ShowOkDialogWithText(string text, LayerBase.OnClickActionWithTag d)  {
		dialog.hidden = false;
		// TAG_CALL_DELEGATE makes closing the dialog call d once.
		dialog.tag = TAG_CALL_DELEGATE;
		dialogDelegate = d;
		dialog.ShowOkWithText(text);
		slideInLayer(dialog);
	}

	/// <summary>
	/// TAG_GO_TO_MENU makes a successful close call LoadNextLevel. Example: 12 stars required with
	/// 9 owned reads "...win 3 more stars!".
	/// </summary>
	public void ShowNotEnoughStarsDialog(int starsCount, int requiredStarsCount) {
		dialog.tag = TAG_GO_TO_MENU;
		string message = "You need " + requiredStarsCount + " stars to play this level. Improve score on previous levels to win " + (requiredStarsCount - starsCount) + " more stars!";
		dialog.ShowOkWithText(message);
		slideInLayer(dialog);
	}

	public void ShowGameDoneDialog(int prevStars, int numStars, int coins) {
		gameDoneDialog.hidden = false;
		gameDoneDialog.ShowWinDialog(prevStars, numStars, coins);		
		slideInGameDoneDialog();
	}

	/// <summary>
	/// Moves the layer to the origin, starting one screen height below it, with a 0.5 s exponential
	/// ease-out.
	/// </summary>
	private void slideInLayer(LayerBase layer) {
		Vector3 finalPos = layer.localPosition;
		finalPos.x = finalPos.y = 0;
		Vector3 startPos = finalPos;
		startPos.y -= Screen.height;
		
		float duration = 0.5f;
		layer.fromTo(duration, UIAnimationProperty.Position, startPos, finalPos, Easing.Exponential.easeOut);
	}
	
	/// <summary>
	/// Same slide as slideInLayer, applied to the game-done dialog.
	/// </summary>
	private void slideInGameDoneDialog() {
		Vector3 finalPos = gameDoneDialog.localPosition;
		finalPos.x = finalPos.y = 0;
		Vector3 startPos = finalPos;
		startPos.y -= Screen.height;
		
		float duration = 0.5f;
		gameDoneDialog.fromTo(duration, UIAnimationProperty.Position, startPos, finalPos, Easing.Exponential.easeOut);
	}

	public void ShowDialogForTournament(TournamentController tournament, int coins, int prevStars, int numStars) {
		gameDoneDialog.hidden = false;
		gameDoneDialog.ShowDialogForTournament(tournament, coins, prevStars, numStars);

		slideInGameDoneDialog();
	}

	/// <summary>
	/// Changing the scale changes aim.width and aim.height, so the aim is centred again after every
	/// scale change.
	/// </summary>
	private void SetAimScale(Vector3 scale) {
		aim.localScale = scale;
		aim.pixelsFromTopLeft((int)((Screen.height - aim.height) * 0.5f / UI.scaleFactor), (int)((Screen.width - aim.width) * 0.5f / UI.scaleFactor));
	}
	
	/// <summary>
	/// Arms the tap-to-dismiss check in Update, starting from the 0.5 s ignore delay.
	/// </summary>
	public void showFinalScore(int player1Score, int player2Score) {
		scoreLayer.hidden = false;
		scoreLayer.setScore(player1Score, player2Score);
		waitForTouch = true;
		waitForTouchInActiveTimeout = waitForTouchInActiveDelay;
	}
	
	public void hideFinalScore() {
		scoreLayer.hidden = true;
	}
	
	public void showWindArrow(float windSpeed, Color col) {
		windLayer.SetWindSpeed(windSpeed, col);
		// A speed of exactly zero hides the gauge.
		windLayer.hidden = windSpeed == 0;
	}
	
	public void hideWindArrow() {
		windLayer.hidden = true;
	}

	/// <summary>
	/// Formats with "00.0" and colours by time left: under 5 red, under 7.5 yellow, under 10 green,
	/// else white. Example: 6.2 shows "06.2" in yellow. The text sits 60 points plus its own height
	/// from the top, centred across the screen.
	/// </summary>
	public void ShowTimer(float timeInSec) {
		float dy = 60 * UI.scaleFactor;

		timer.hidden = false;
		timer.text = timeInSec.ToString("00.0");
		Color color = Color.white;
		if (timeInSec < 5.0f) {
			color = Color.red;
		} else if (timeInSec < 7.5f) {
			color = Color.yellow;
		} else if (timeInSec < 10.0f) {
			color = Color.green;
		}
		timer.color = color;
		timer.pixelsFromTopLeft((int)((dy + timer.height) / UI.scaleFactor), (int)((Screen.width - timer.width) * 0.5f / UI.scaleFactor));
	}

	public void HideTimer() {
		timer.hidden = true;
	}

	/// <summary>
	/// Converts to screen coordinates with a bottom-left origin. localPosition.y is negative below
	/// the top. Example: screen height 768, y -600 and height 128 give 768 - (600 + 64) = 104.
	/// </summary>
	public Vector2 ControllerCenter() {
		return new Vector2(controller.localPosition.x + controller.width / 2, Screen.height - (-controller.localPosition.y + controller.height / 2));
	}

	public void ShowControllerTutorial() {
		hand.hidden = false;
	}
	
	public void HideControllerTutorial() {
		hand.hidden = true;
	}

	public void ShowController() {
		controller.hidden = false;

		float duration = 0.5f;
		// The controller fades in from fully transparent over 0.5 s.
		controller.alphaFromTo(duration, 0.0f, 1.0f, Easing.Linear.easeOut);
	}
	
	public void HideController() {
		controller.hidden = true;
		// The hand hint is hidden along with the controller.
		HideControllerTutorial();
	}

	/// <summary>
	/// Puts half-scale flags in the top corners and parents each score label to its flag, so the
	/// label follows the flag. Player 2's label is right-aligned. The flag indices must be valid
	/// for FlagsFilenames.
	/// </summary>
	private void CreateScoreBoard(int player1Flag, int player2Flag) {
		player1ScoreLabel = font.addTextInstance("0", 0, 0);
		player2ScoreLabel = font.addTextInstance("0", 0, 0);
		player2ScoreLabel.alignMode = UITextAlignMode.Right;
		
		int dy = 5;
		float flagScaleFactor = 0.5f;
		float flagY = dy + 50;
		
		UISprite flag1 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player1Flag], 0, 0);
		flag1.pixelsFromTopLeft((int)flagY, dy, UIyAnchor.Top, UIxAnchor.Left);
		flag1.centerize();
		flag1.scale = new Vector3(flagScaleFactor, flagScaleFactor, flag1.localScale.z);

		UIAnchorInfo anchorInfo1 = player1ScoreLabel.anchorInfo;
		anchorInfo1.ParentUIObject = flag1;
		player1ScoreLabel.anchorInfo = anchorInfo1;
		player1ScoreLabel.pixelsFromBottomLeft(dy, (int)(flag1.width * 0.5/UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Center);
		
		UISprite flag2 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player2Flag], 0, 0);
		flag2.pixelsFromTopRight((int)flagY, dy, UIyAnchor.Top, UIxAnchor.Right);
		flag2.centerize();
		flag2.scale = new Vector3(flagScaleFactor, flagScaleFactor, flag2.localScale.z);
		
		anchorInfo1 = player2ScoreLabel.anchorInfo;
		anchorInfo1.ParentUIObject = flag2;
		player2ScoreLabel.anchorInfo = anchorInfo1;
		player2ScoreLabel.pixelsFromBottomLeft(dy, (int)(flag1.width * 0.5/UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Center);
		
	}

	public void showScore(int player1Score, int player2Score) {
		player1ScoreLabel.text = player1Score.ToString();
		player2ScoreLabel.text = player2Score.ToString();
	}
	
	public void showRateLayer() {
		bool showRate = ConfigBase.instance.canUseRate;
		
		// With rating off, completion is reported at once, with no pause and no prompt.
		if (!showRate) {
			onRateComplete();
			return;
		}
		
		pauseMenu.hidden = true;
		// Pauses the game while the prompt is up; the rateLayer close handler in Init resumes it.
		onPause();
		
		rateLayer.SetText(rateLayer.RandomRateText());
		
		rateLayer.hidden = false;
	}

	void Update () {
		// One-shot: the callback runs on the first left press while armed, then the arm and
		// callback are cleared.
		if (waitForMouseDown && Input.GetMouseButtonDown(0)) {
			if (onWaitForMouseDown != null) {
				onWaitForMouseDown ();
			}
			waitForMouseDown = false;
			onWaitForMouseDown = null;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape only opens the menu, so pressing it again fires onPause again and does not
			// toggle.
			showPauseMenu();
		}

		// Clamped at 1. The aim is rescaled and re-centred every frame, even while hidden.
		aimScaleTime = Mathf.Min(aimScaleTime + Time.deltaTime * (aimScaleSpeed), 1f);
		SetAimScale(Vector3.Lerp(startAimScaleFactor, endAimScaleFactor, aimScaleTime));
		handAnimTime += Time.deltaTime * handAnimTimeSign;
		// The hand bounces at each end, and each leg takes one second.
		if (handAnimTime > 1f) {
			handAnimTimeSign = -1f;
			handAnimTime = 1f;
		}else if (handAnimTime < 0f) {
			handAnimTimeSign = 1f;
			handAnimTime = 0f;
		}

		if (hand != null) {
			hand.localPosition = Vector3.Lerp(handPositionOnControllerCenter, handPositionOnControllerCenter + handAnimDisplace, handAnimTime);
		}

		if (waitForTouch) {
			waitForTouchInActiveTimeout = Mathf.Max(0, waitForTouchInActiveTimeout - Time.deltaTime);
			// A press counts only once the ignore delay has run out. The event fires before the
			// score layer hides.
			if (Input.GetMouseButtonDown(0) && waitForTouchInActiveTimeout == 0f) {
				waitForTouch = false;
				if (onFinalScoresDismissed != null) {
					onFinalScoresDismissed();
				}
				hideFinalScore();
			}
		}

		if (inProgressAnimation) {
			progressTime += Time.deltaTime;
			// Clamping keeps the final frame at exactly progressEndVal even when progressTime
			// passes the duration.
			float t = Mathf.Clamp01(progressTime / progressDuration);

			successDialog.progress.value = Mathf.Lerp(progressStartVal, progressEndVal, t);

			if (progressTime >= progressDuration) {
				inProgressAnimation = false;
			}
		}

	}

	public event OnCompleteDelegate onFinalScoresDismissed;
	
	/// <summary>
	/// Sets the content and initial progress now; the coroutine animates on later frames.
	/// </summary>
	public void ShowSccessDialog(string mainText, int score, int coins, float startValue, float endValue, OnCompleteDelegate onComplete) {
		successDialog.SetMainText(mainText);
		successDialog.SetScore(score);
		successDialog.SetCoins(coins);
		
		successDialog.progress.value = startValue;
		
		StartCoroutine(doShowSuccessDialog(startValue, endValue, onComplete));
	}
	
	/// <summary>
	/// Timeline after one frame: slide in 0.5 s, wait 1 s more, fill progress for 1 s, hold 2 s,
	/// slide out 0.5 s, hide, callback. That is about 5.5 s in all.
	/// </summary>
	IEnumerator doShowSuccessDialog(float startValue, float endValue, OnCompleteDelegate onComplete) {
		yield return null;
		
		successDialog.hidden = false;
		
		float inDuration = 0.5f;
		float pause = 1f;
		float duration = 1f;
		
		successDialog.fromTo(inDuration, UIAnimationProperty.Position,
		                     successDialog.localPosition - new Vector3(0, Screen.height, 0),
		                     successDialog.localPosition, Easing.Exponential.easeOut);
		
		yield return new WaitForSeconds(inDuration + pause);
		animateProgress(duration, startValue, endValue);
		
		yield return new WaitForSeconds(duration + 2 * pause);
		
		// The slide-out is measured from the current position, so the dialog ends one screen
		// height below where it rests.
		successDialog.fromTo(inDuration, UIAnimationProperty.Position,
		                     successDialog.localPosition,
		                     successDialog.localPosition - new Vector3(0, Screen.height, 0),
		                     Easing.Back.easeIn);
		
		yield return new WaitForSeconds(inDuration);
		successDialog.hidden = true;
		if (onComplete != null) {
			onComplete();
		}
	}
	
	public event OnCompleteDelegate onPause;
	public event OnCompleteDelegate onResume;

	/// <summary>
	/// onPause is called on each call, with no check whether the menu was already open.
	/// </summary>
	public void showPauseMenu() {
		pauseMenu.hidden = false;		
		onPause();
	}
	
	private void hidePauseMenu() {
		pauseMenu.hidden = true;		
		onResume();
	}
	
	public event OnCompleteDelegate onRateComplete;
	
	public void showMessage(UISprite sprite, OnCompleteDelegate onComplete) {
		StartCoroutine(showMessageAnim(sprite, onComplete));
	}

	/// <summary>
	/// Timeline after one frame: wait 1 s, grow the sprite vertically from 0 over 0.2 s, hold 2.2 s
	/// counted from the start of the growth, shrink over 0.2 s, hide, callback.
	/// </summary>
	IEnumerator showMessageAnim(UISprite sprite, OnCompleteDelegate onComplete) {
		yield return null;
		
		float inDuration = 0.2f;
		float showDuration = inDuration + 2;
		float delay = 1.0f;

		yield return new WaitForSeconds(delay);

		sprite.hidden = false;
		sprite.centerize();
		sprite.positionFromCenter (-0.25f, 0);
		sprite.scaleFromTo (inDuration, new Vector3(1, 0, 1), new Vector3(1, 1, 1), Easing.Linear.easeOut);
		
		yield return new WaitForSeconds(showDuration);
		
		sprite.scaleTo (inDuration, new Vector3(1, 0, 1), Easing.Linear.easeIn);
		yield return new WaitForSeconds(inDuration);
		sprite.hidden = true;
		if (onComplete != null) {
			onComplete();
		}
	}

	public void AnimateSpriteInOut(UISprite sprite, float duration, OnFinishDelegate onFinish) {
		StartCoroutine(DoAnimateSpriteInOut(sprite, duration, onFinish));
	}

	/// <summary>
	/// Slides the sprite in from half a screen width to the left, to 10 points from the edge, holds
	/// for duration, slides it back out the same way, hides it, then calls onFinish.
	/// </summary>
	IEnumerator DoAnimateSpriteInOut(UISprite sprite, float duration, OnFinishDelegate onFinish) {
		sprite.hidden = false;
		Vector3 finalPos = new Vector3(10 * UI.scaleFactor, -(Screen.height * 0.25f - sprite.height * 0.5f), sprite.localPosition.z);
		Vector3 screenshift = new Vector3(Screen.width/2, 0,0);
		float inDuration = 0.25f;
		sprite.fromTo(inDuration, UIAnimationProperty.Position, finalPos - screenshift, finalPos, Easing.Linear.easeIn);
		
		yield return new WaitForSeconds(inDuration + duration);
		
		sprite.fromTo(inDuration, UIAnimationProperty.Position, finalPos, finalPos - screenshift, Easing.Linear.easeOut);
		yield return new WaitForSeconds(inDuration);
		sprite.hidden = true;
		if (onFinish != null) {
			onFinish();
		}
	}

	public void showMessage(int playerIndex, string text, OnCompleteDelegate onComplete) {
		StartCoroutine(showMessageAnim(playerIndex, text, onComplete));
	}
	
	/// <summary>
	/// playerIndex must be 0 or 1 to index flags. This overload and the text-only one share bigText
	/// and lineBackground.
	/// </summary>
	IEnumerator showMessageAnim(int playerIndex, string text, OnCompleteDelegate onComplete) {
		yield return null;
		
		float inDuration = 0.15f;
		float showDuration = inDuration + 2;
		float delay = 0.5f;
		float y = 0;
		
		yield return new WaitForSeconds(delay);
		
		UISprite flag = flags[playerIndex];
		bigText.text = text;
		bigText.hidden = false;
		lineBackground.hidden = false;
		flag.hidden = false;
		Debug.Log ("Flag hidden");
		
		// The background slides in from the left while the text and flag slide in from the right.
		lineBackground.positionFromCenter(y, 0);
		
		Vector3 lbPosition = lineBackground.localPosition;
		
		lineBackground.fromTo (inDuration, UIAnimationProperty.Position,
		                       lineBackground.localPosition - new Vector3(Screen.width, 0, 0),
		                       lineBackground.localPosition, Easing.Linear.easeOut);
		
		bigText.pixelsFromTopLeft((int)((Screen.height - bigText.height) * 0.5f / UI.scaleFactor), (int)((Screen.width - bigText.width) * 0.5f / UI.scaleFactor));
		
		Vector3 textPosition = bigText.localPosition;
		
		bigText.fromTo(inDuration, UIAnimationProperty.Position,
		               textPosition + new Vector3(Screen.width, 0, 0),
		               textPosition,
		               Easing.Linear.easeOut);

		// The flag is centred vertically and placed just left of the text's final x.
		flag.pixelsFromTopLeft((int)((Screen.height - flag.height) * 0.5f / UI.scaleFactor), (int)((textPosition.x - flag.width) / UI.scaleFactor));

		Vector3 flagPosition = flag.localPosition;

		flag.fromTo(inDuration, UIAnimationProperty.Position,
			flagPosition + new Vector3(Screen.width, 0, 0),
			flagPosition,
			Easing.Linear.easeOut);
		
		yield return new WaitForSeconds(showDuration);
		
		// Exits run at half speed, 0.075 s: the text and flag leave to the left and the background
		// to the right.
		inDuration *= 0.5f;
		
		bigText.fromTo(inDuration, UIAnimationProperty.Position, textPosition, textPosition - new Vector3(Screen.width, 0, 0), Easing.Linear.easeIn);
		
		flag.fromTo(inDuration, UIAnimationProperty.Position, flagPosition, flagPosition - new Vector3(Screen.width, 0, 0), Easing.Linear.easeIn);
		
		lineBackground.fromTo(inDuration, UIAnimationProperty.Position,
		                      lbPosition,
		                      lbPosition + new Vector3(Screen.width, 0, 0),
		                      Easing.Linear.easeIn);
		
		yield return new WaitForSeconds(inDuration);
		lineBackground.hidden = true;
		flag.hidden = true;
		bigText.hidden = true;
		
		if (onComplete != null) {
			onComplete();
		}
	}

	public void showMessage(string text, float duration, OnCompleteDelegate onComplete) {
		bigText.text = text;
		// The text is set before the coroutine starts, so bigText's size is already correct when
		// the coroutine centres it.
		StartCoroutine(showMessageAnim(text, duration, onComplete));
	}
	
	/// <summary>
	/// Same slide sequence as the flag overload, with no flag or delay, held for duration + 0.15 s
	/// before a 0.075 s exit.
	/// </summary>
	IEnumerator showMessageAnim(string text, float duration, OnCompleteDelegate onComplete) {
		yield return null;
		
		float inDuration = 0.15f;
		float showDuration = inDuration + duration;
		float delay = 0;
		float y = 0;
		
		yield return new WaitForSeconds(delay);
		
		bigText.hidden = false;
		lineBackground.hidden = false;
		lineBackground.positionFromCenter(y, 0);
		
		Vector3 lbPosition = lineBackground.localPosition;
		
		lineBackground.fromTo (inDuration, UIAnimationProperty.Position,
		                       lineBackground.localPosition - new Vector3(Screen.width, 0, 0),
		                       lineBackground.localPosition, Easing.Linear.easeOut);
		
		bigText.pixelsFromTopLeft((int)((Screen.height - bigText.height) * 0.5f / UI.scaleFactor), (int)((Screen.width - bigText.width) * 0.5f / UI.scaleFactor));
		
		Vector3 textPosition = bigText.localPosition;
		
		bigText.fromTo(inDuration, UIAnimationProperty.Position,
		               textPosition + new Vector3(Screen.width, 0, 0), 
		               textPosition, 
		               Easing.Linear.easeOut);
		
		yield return new WaitForSeconds(showDuration);
		
		inDuration *= 0.5f;
		
		bigText.fromTo(inDuration, UIAnimationProperty.Position, textPosition, 
		               textPosition - new Vector3(Screen.width, 0, 0), Easing.Linear.easeIn);
		
		lineBackground.fromTo(inDuration, UIAnimationProperty.Position, 
		                      lbPosition, 
		                      lbPosition + new Vector3(Screen.width, 0, 0), 
		                      Easing.Linear.easeIn);
		
		yield return new WaitForSeconds(inDuration);
		bigText.hidden = true;
		lineBackground.hidden = true;
		
		if (onComplete != null) {
			onComplete();
		}
	}
}
