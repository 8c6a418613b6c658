/*
 * Drives the career stage map. Awake makes a new career when none is set up, and Start builds the
 * UI layers, wires their events and moves the camera to the relevant stage. Layers form a
 * navigation stack: activeLayer is the one shown and history holds the layers beneath it.
 * PushLayer, PopLayer and ReplaceActiveLayer swap layers and slide them with ChangeLayerAnim,
 * whose inAnimation flag blocks new pushes while it runs. One DialogLayer is reused for every
 * prompt, and its tag tells onDialogDone which prompt was answered. InitParams carries the last
 * played stage into Start and is reset once it has been read.
 */
using UnityEngine;
using Easing;
using System.Collections.Generic;
using System.Collections;

public class CareerMain : MonoBehaviour {
	/// <summary>
	/// Transform of the first StageButton; every stage search walks from here through each button's
	/// next list.
	/// </summary>
	public Transform pathStart;
	/// <summary>
	/// Added to a stage button's world position to get the camera target.
	/// </summary>
	public Vector3 cameraOffset = new Vector3(0,8,-3);
	
	private StageButton firstButton; //the first button
	
	/// <summary>
	/// When set, Start unlocks every stage reachable from the first one.
	/// </summary>
	public bool AllButtonsOpen;
	
	public DialogLayer dialog;
	
	/// <summary>
	/// Tag values stored in dialog.tag so the shared onDialogDone handler knows which question was
	/// answered.
	/// </summary>
	const int DIALOG_PLAY  = 0;
	const int DIALOG_BUY  = 1;
	const int DIALOG_NO_COINS  = 2;
	const int DIALOG_TIP  = 3;
	const int DIALOG_EXIT  = 4;
	const int DIALOG_FACEBOOK_LIKE  = 5;
	const int DIALOG_SOCIAL_SIGN_IN  = 6;

	/// <summary>
	/// Set by ShowPlayDialog and used when the play dialog completes to load that stage.
	/// </summary>
	StageButton.StageParams activeParams;

	SkillsUpgradeLayer upgradeLayer;
	SelectCountryLayer selectCountryLayer;
	RateAppLayer rateLayer;
	UIToolkit sprites;
	UIToolkit sprites2;
	UIToolkit fonts;
	/// <summary>
	/// Blocks the rate-app prompt on resume. It is set after the prompt has been shown once and
	/// after the Facebook, sign-in, achievements and ad actions.
	/// </summary>
	bool dontShowRateApp;
	
	UISprite background;
	
	LayerBase activeLayer;
	StageMenuUILayer baseLayer;
	/// <summary>
	/// Layers below activeLayer; the last element is the one PopLayer restores.
	/// </summary>
	List<LayerBase>		history = new List<LayerBase>();
	
	/// <summary>
	/// True while ChangeLayerAnim runs; PushLayer and stage presses are ignored meanwhile.
	/// </summary>
	bool inAnimation;
	
	/// <summary>
	/// Read in Start to choose the camera target, then reset to defaults so it is applied only
	/// once.
	/// </summary>
	public static CarrerMainParims InitParams = CarrerMainParims.Default();

	/// <summary>
	/// Remembered between OnSkillBuyButtonPressed and the Yes answer of the buy dialog.
	/// </summary>
	SkillsController.SkillBuyableItem itemToBuy;
	/// <summary>
	/// Set in Awake when a new career was created, so that Start opens the country picker.
	/// </summary>
	bool createdCarrer;
	
	/// <summary>
	/// Expects a GameObject named "CareerMain" carrying this component.
	/// </summary>
	public static CareerMain Find()
	{
		return GameObject.Find("CareerMain").GetComponent<CareerMain>();
	}
	
	/// <summary>
	/// True from ShowPlayDialog until hideDialog is called.
	/// </summary>
	public bool dialogShown {
		get;
		private set;
	}

	void Awake()
	{
		// first launch (from IntroMenu)
		if (!CarrerController.instance.isInitialized())
		{
			CarrerController.instance.CreateNewCarrer(0);
			createdCarrer = true;
		}

		firstButton = pathStart.GetComponent<StageButton>();
		Ads.instance.createBanner();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	void Start()
	{
		// The first stage is unlocked on every visit.
		firstButton.SetStageActive(true);

		// Replaces any DialogLayer assigned in the inspector.
		dialog = new DialogLayer();

		sprites = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		fonts = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();
		
		UIText futura19 = new UIText(fonts, "futura-19", "futura-19.png");
		UIText futura14 = new UIText(fonts, "futura-14", "futura-14.png");
		
		background = sprites2.addSprite("menu-background.png", 0, 0, 6);
		Vector3 scale = background.scale;
		// Scales up only, so the background covers the screen but never shrinks; a 2048-wide
		// screen with a 1024-wide sprite gives an x scale of 2.
		scale.x = Mathf.Max (Screen.width/background.width, 1);
		scale.y = Mathf.Max (Screen.height/background.height, 1);
		background.scale = scale;
		// Stays hidden until a layer is pushed with showBackground true.
		background.hidden = true;

		rateLayer = new RateAppLayer();
		rateLayer.Init(fonts, sprites);
		// The rate answer is ignored; either choice returns to the previous layer.
		rateLayer.onDialogDone += delegate(bool success) {
			PopLayer();
		};
		rateLayer.hidden = true;

		dialog.Init(fonts, sprites, futura19, DialogLayer.Style.Play);
		// Dispatches on dialog.tag. The play branch loads the level without popping. A declined
		// buy, exit or sign-in falls through to the final else and pops. A play tag with no
		// activeParams also ends up popping.
		dialog.onDialogDone += delegate(bool success) {
			if (dialog.tag == DIALOG_PLAY && activeParams != null) {
				activeParams.LoadLevel();
			}
			else if (dialog.tag == DIALOG_BUY && success) {
				// BuyItem checks the coin balance again before charging.
				BuyItem(itemToBuy);
				PopLayer();
			}
			else if (dialog.tag == DIALOG_NO_COINS) {
				PopLayer();
			}
			else if (dialog.tag == DIALOG_TIP) {
				PopLayer();
			}
			else if (dialog.tag == DIALOG_EXIT && success) {
				Application.Quit();
			}
			else if (dialog.tag == DIALOG_FACEBOOK_LIKE) {
				if (success) {
					GGSupportMenu support = GGSupportMenu.instance;
					if (support.isNetworkConnected())
					{
						GGSupportMenu.instance.showFacebookLike();
						// Keeps the rate prompt from appearing when the app resumes after this
						// action.
						dontShowRateApp = true;
					}
				}
				PopLayer();
			}
			else if (dialog.tag == DIALOG_SOCIAL_SIGN_IN && success) {
				dontShowRateApp = true;
				GGSocialGaming.instance.signIn();
				PopLayer();
			}
			else
				PopLayer();
		};
		dialog.hidden = true;




		selectCountryLayer = new SelectCountryLayer();
		selectCountryLayer.Init(sprites, sprites2, "select-country-label.png");
		selectCountryLayer.onBack += PopLayer;
		// Stores the chosen flag. Then it shows the promotion tip once, but only to a promoted
		// user with a non-empty message; otherwise it returns to the previous layer.
		selectCountryLayer.onCountrySelected += delegate(int flag) {
			
			CarrerController.instance.SetFlag(flag);
			
			ConfigBase cfg = ConfigBase.instance;
			PlayerSettings settings = PlayerSettings.instance;
			
			if (!settings.Model.shownMainMenuTutorial && cfg.isPromotedUser && !string.IsNullOrEmpty(cfg.promotionMessage))
			{
				settings.Model.shownMainMenuTutorial = true;
				settings.Save();
				dialog.tag = DIALOG_TIP;
				dialog.SetText(cfg.promotionMessage);
				dialog.SetStyle(DialogLayer.Style.Ok);
				// Replacing rather than pushing keeps the country picker out of history, so the
				// tip's Ok pops straight back to the layer below the picker.
				ReplaceActiveLayer(dialog);
			}
			else 
			{
				PopLayer();
			}
		};
		selectCountryLayer.hidden = true;

		upgradeLayer = new SkillsUpgradeLayer();
		upgradeLayer.Init(sprites2, fonts, futura14, futura19);
		upgradeLayer.hidden = true;
		upgradeLayer.onBack += PopLayer;
		upgradeLayer.onBuy += OnSkillBuyButtonPressed;
		upgradeLayer.onLike += delegate {
			ShowLikeDialog();
		};

		baseLayer = new StageMenuUILayer();
		baseLayer.Init(sprites2, sprites, fonts, futura19);
		baseLayer.onSkills += delegate {			
			PushLayer(upgradeLayer);
		};
		baseLayer.onCountrySelect += delegate {
			// Pushed without the background, unlike the skills layer, which uses the default of
			// true.
			PushLayer(selectCountryLayer, false);
		};
		baseLayer.onAdClicked += delegate {
			GGSupportMenu support = GGSupportMenu.instance;
			if (support.isNetworkConnected())
				dontShowRateApp = true;
		};
		baseLayer.onAchievements += OnAchievements;
		// baseLayer is the root with an empty history, so Escape here opens the exit dialog.
		activeLayer = baseLayer;

		// Shown once, and only when the total stars are not a multiple of 3: 7 stars gives 7%3=1
		// and shows the tip, while 6 stars does not.
		if (!PlayerSettings.instance.Model.starsForCoinsTipShown && CarrerController.instance.TotalStars()%3!=0)
		{
			PlayerSettings.instance.Model.starsForCoinsTipShown = true;
			PlayerSettings.instance.Save();
			dialog.tag = DIALOG_TIP;
			dialog.SetText("Tip: Get more Coins by playing the level again to Win More Stars!");
			dialog.SetStyle(DialogLayer.Style.Ok);
			// Pushing moves baseLayer into history, so the tip's Ok pops back to it.
			PushLayer(dialog, false);
		}
		

		NavigateController cntr = NavigateController.Find();
		
		// Camera target: the stage named in InitParams, moved on to its first successor if that
		// stage was passed. When no stage matches, it is the first unpassed stage along the
		// first-successor chain. lastActiveStage never returns null, so activeButton is set before
		// MoveTo.
		StageButton activeButton = buttonWithName(firstButton, InitParams.playedButtonName);
		
		if (activeButton!=null&&InitParams.passed)
		{
			StageButton next = firstNextFromButton(activeButton);
			if (next!=null)
			{
				activeButton = next;
			}
		}
		else
		if (activeButton==null)
		{
			activeButton=lastActiveStage(firstButton);
		}
				
		cntr.MoveTo(activeButton.transform.position + cameraOffset);
		
		if (AllButtonsOpen)
			OpenButtonAndChildren(firstButton.transform);
		
		if (createdCarrer) {
			createdCarrer = false;
			// Pushed with no background or animation; if the stars tip is showing, it goes into
			// history and reappears after the picker closes.
			PushLayer (selectCountryLayer, false, false);
		}
		
		InitParams = CarrerMainParims.Default();
	}
	
	void OnApplicationPause(bool paused)
	{
		// Runs on resume, at most once per scene because the flag is then set.
		if (!paused && PlayerSettings.instance.CanAskForRateAppOnStart() && !dontShowRateApp)
		{
			rateLayer.SetText(rateLayer.RandomRateText());
			dontShowRateApp = true;
			PushLayer(rateLayer, false);
		}
	}
	
	/// <summary>
	/// Depth-first walk that unlocks a stage and everything reachable after it, stopping at null
	/// transforms or ones without a StageButton.
	/// </summary>
	void OpenButtonAndChildren(Transform buttonTransform)
	{
		if (buttonTransform==null)
			return;
		StageButton button = buttonTransform.GetComponent<StageButton>();
		if (button==null)
			return;
		
		button.SetStageActive(true);
		foreach (Transform t in button.next)
		{
			OpenButtonAndChildren(t);
		}
	}
	
	/// <summary>
	/// Returns only the first listed successor, or null when prev is null or has none.
	/// </summary>
	StageButton firstNextFromButton(StageButton prev)
	{
		if (prev==null)
			return null;
		if (prev.next==null)
			return null;
		if (prev.next.Count==0)
			return null;
		return prev.next[0].GetComponent<StageButton>();
	}
	
	/// <summary>
	/// Depth-first search by GameObject name across all successors. An empty name returns null
	/// without searching, and prev must not be null.
	/// </summary>
	StageButton buttonWithName(StageButton prev, string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		if (prev.name==name)
			return prev;
		foreach (Transform t in prev.next)
		{
			StageButton b = t.GetComponent<StageButton>();
			if (b==null)
				continue;
			b = buttonWithName(b, name);
			if (b!=null)
				return b;
		}
		return null;
	}
	
	/// <summary>
	/// Follows only first successors while stages are passed and returns the first unpassed stage
	/// or the end of the chain. With A and B passed and C not, starting at A gives C.
	/// </summary>
	StageButton lastActiveStage(StageButton prev)
	{
		CarrerController cntr = CarrerController.instance;
		if (!cntr.isStagePassed(prev.name))
			return prev;
		if (prev.next.Count==0)
			return prev;
		Transform first = prev.next[0];		
		StageButton firstBtn = first.GetComponent<StageButton>();		
		if (firstBtn==null)
			return prev;		
		return lastActiveStage(firstBtn);
	}

	/// <summary>
	/// Returns quietly when coins fall short; otherwise it grants the skill, deducts the price,
	/// saves and refreshes the skills screen.
	/// </summary>
	void BuyItem(SkillsController.SkillBuyableItem item)
	{
		PlayerSettings settings = PlayerSettings.instance;
		bool hasEnoughCoins = settings.Model.coins >= item.price;
		
		if (!hasEnoughCoins)
			return;
		
		Debug.Log("Buyed item");
		PlayerInventory.instance.buySkill(item);
		settings.Model.coins -= item.price;
		
		settings.Save();

		upgradeLayer.RefreshUI();
	}
	
	/// <summary>
	/// The item is stored even without enough coins, but only the buy tag ever uses it. For level 2
	/// and price 50 the text reads "Train skill to Level 3 for 50 coins?".
	/// </summary>
	void OnSkillBuyButtonPressed(SkillsController.SkillBuyableItem item)
	{
		PlayerSettings settings = PlayerSettings.instance;
		bool hasEnoughCoins = settings.Model.coins >= item.price;
		
		itemToBuy = item;

		if (hasEnoughCoins) {
			dialog.tag = DIALOG_BUY;
			dialog.SetText("Train skill to Level "+(item.level+1)+" for "+item.price+" coins?");
			dialog.SetStyle(DialogLayer.Style.YesNo);
		} else {
			dialog.tag = DIALOG_NO_COINS;
			dialog.SetText("Not enough coins! Play to gain extra coins!");
			dialog.SetStyle(DialogLayer.Style.Ok);
		}
		PushLayer(dialog);
	}

	/// <summary>
	/// Both branches reuse the dialog; offline the tip tag makes Ok simply pop.
	/// </summary>
	void ShowLikeDialog() {
		GGSupportMenu support = GGSupportMenu.instance;
		if (support.isNetworkConnected())
		{
			dialog.tag = DIALOG_FACEBOOK_LIKE;
			dialog.SetText("Like Our Facebook page and win Free coins. We post all our Free games and updates there!");
			dialog.SetStyle(DialogLayer.Style.YesNo);
			PushLayer(dialog);	
		}
		else
		{
			dialog.tag = DIALOG_TIP;
			dialog.SetText("Please connect to internet, than you can Like Our Facebook page and win Free coins. We post all our Free games and updates there!");
			dialog.SetStyle(DialogLayer.Style.Ok);
			PushLayer(dialog);
		}
	}

	void ShowExitDialog() {
		dialog.tag = DIALOG_EXIT;
		dialog.SetText("Exit App?"); 
		dialog.SetStyle(DialogLayer.Style.YesNo);
		PushLayer(dialog, false);
	}

	/// <summary>
	/// The active layer is updated every frame. Escape goes back while history has entries and asks
	/// to exit at the root.
	/// </summary>
	void Update()
	{
		if (activeLayer != null)
			activeLayer.Update();

		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (history.Count > 0)
				PopLayer();
			else
				ShowExitDialog();
		}
	}

	void HideBackground(bool hide)
	{
		background.hidden = hide;
	}

	/// <summary>
	/// Swaps the top layer without touching history and animates it as a back move.
	/// </summary>
	void ReplaceActiveLayer(LayerBase layer)
	{
		// remember for animation
		LayerBase oldActiveLayer = activeLayer;

		// close current layer
		if (activeLayer != null)
			activeLayer.onExit();

		// show new layer
		activeLayer = layer;
		activeLayer.onEnter();

		StartCoroutine(ChangeLayerAnim(oldActiveLayer, activeLayer, true));
	}

	/// <summary>
	/// Restores the most recent history entry, or leaves no active layer when history is empty. It
	/// hides the background on return to the base layer but never shows it; only PushLayer does
	/// that.
	/// </summary>
	void PopLayer()
	{
		// remember for animation
		LayerBase oldActiveLayer = activeLayer;

		// close current layer
		if (activeLayer != null)
			activeLayer.onExit();

		// restore top layer from history
		if (history.Count > 0) {
			activeLayer = history[history.Count - 1];
			history.RemoveAt(history.Count - 1);
		}
		else
			activeLayer = null;

		// show it
		if (activeLayer != null)
			activeLayer.onEnter();

		// hide background or show
		if (activeLayer == null || activeLayer == baseLayer)
			HideBackground(true);

		// animation
		if (oldActiveLayer != null || activeLayer != null)
			StartCoroutine(ChangeLayerAnim(oldActiveLayer, activeLayer, true));
	}

	void PushLayer(LayerBase layer)
	{
		PushLayer (layer, true);
	}

	void PushLayer(LayerBase layer, bool showBackground)
	{
		PushLayer (layer, showBackground, true);
	}

	/// <summary>
	/// Ignored when the layer is already active or a slide is running. The background is changed
	/// only when a current layer exists, so the first push leaves it alone.
	/// </summary>
	void PushLayer(LayerBase layer, bool showBackground, bool useAnimation)
	{
		if (layer == activeLayer || inAnimation)
			return;

		// show or hide background
		if (activeLayer != null)
			HideBackground(!showBackground);

		// remove current layer and set new to topmost
		if (activeLayer != null) {
			activeLayer.onExit();
			history.Add(activeLayer);
		}

		if (useAnimation) {
			// StartCoroutine runs the coroutine up to its first yield, so inAnimation is already
			// true when this returns.
			StartCoroutine(ChangeLayerAnim(activeLayer, layer, false));
		} else { // just hide one and show other
            if (activeLayer != null)
				activeLayer.hidden = true;
			if (layer != null)
				layer.hidden = false;
		}

		// layer must be non-null here even though the branch above checks it.
		layer.onEnter();
		activeLayer = layer;
	}

	/// <summary>
	/// A forward move slides the new layer in from the right and the old one out to the left, and
	/// isBack mirrors this. With an 800-pixel screen going forward, the new layer moves from x=800
	/// to 0 and the old one to x=-800 over 0.25 s. The old layer is hidden after the slide.
	/// </summary>
	System.Collections.IEnumerator ChangeLayerAnim(LayerBase oldActiveLayer, LayerBase newActiveLayer, bool isBack)
	{
		inAnimation = true;
		yield return null;

		float duration = 0.25f;
		float newLayerStartPosX = Screen.width;

		if (isBack)
			newLayerStartPosX = - Screen.width;

		// move layers
		if (newActiveLayer != null) {
			Vector3 newLayerStartPos = new Vector3(0, 0, newActiveLayer.localPosition.z);
			Vector3 newLayerEndPos = new Vector3(0, 0, newActiveLayer.localPosition.z);

			newActiveLayer.hidden = false;
			newLayerStartPos.x = newLayerStartPosX;

			newActiveLayer.fromTo(duration, UIAnimationProperty.Position, newLayerStartPos, newLayerEndPos, Easing.Linear.easeOut);
		}
			
		if (oldActiveLayer != null) {
			oldActiveLayer.fromTo(duration, UIAnimationProperty.Position, oldActiveLayer.localPosition, new Vector3(-newLayerStartPosX, 0, oldActiveLayer.localPosition.z), Easing.Linear.easeOut);
		}

		yield return new WaitForSeconds(duration);

		if (oldActiveLayer != null)
			oldActiveLayer.hidden = true;

		inAnimation = false;
	}

	/// <summary>
	/// Picks the next goal from the stars of the best pass: none or 0 gives the advance condition,
	/// 1 the 2-star target, 2 the 3-star target and 3 or more a score prompt. The stage name is
	/// prefixed when present.
	/// </summary>
	string messageForParams(StageButton.StageParams p)
	{
		CarrerStageDAO dao = CarrerController.instance.passedStage(p.buttonName);
		string message = string.Empty;

		if (dao == null || dao.stars == 0) {
			if (p.isTournament())
				message = "Win Bronze medal to advance to next level!";
			else
				message = "Win against " + p.NameForOpponent() + " to advance to next level!";
		}
		else if (dao.stars == 1) {
			if (p.isTournament())
				message = "Win Silver medal to get an extra star!";
			else
				message = "Win at least " + p.pointsFor2Stars + " to get an extra star!";
		}
		else if (dao.stars == 2) {
			if (p.isTournament())
				message = "Win Gold medal to get all three stars!";
			else
				message = "Win at least " + p.pointsFor3Stars + " to get all three stars!";
		}
		else
			message = "Improve your best score!";

		if (!string.IsNullOrEmpty(p.stageName))
			message = p.stageName + ": " + message;

		return message;
	}

	/// <summary>
	/// Only acts on the base layer, when isFingerTouching is false and no slide is running.
	/// </summary>
	public void onStageButtonPressed(StageButton btn)
	{
		if (activeLayer != baseLayer)
			return;
		if (baseLayer.isFingerTouching() || inAnimation)
			return;
		ShowPlayDialog(btn.stageParams);
	}

	/// <summary>
	/// Reuses the Facebook-like tag, so Yes follows the same like path as the skills screen.
	/// </summary>
	public void onInProgressButtonPressed()
	{
		dialog.tag = DIALOG_FACEBOOK_LIKE;
		dialog.SetText("In Progress! Like or leave comments on our Facebook page to inspire us to work faster, it Works :)");
		dialog.SetStyle(DialogLayer.Style.YesNo);
		PushLayer(dialog, false);
	}

	/// <summary>
	/// Does not push a layer; activeLayer stays baseLayer while the dialog slides up from below the
	/// screen over 0.5 s with Back easing.
	/// </summary>
	void ShowPlayDialog(StageButton.StageParams p)
	{
		activeParams = p;
		dialog.tag = DIALOG_PLAY;
		dialog.SetText(messageForParams(p));
		dialog.SetStyle(DialogLayer.Style.Play);
		dialog.hidden = false;
		
		float t = 0.5f;
		Vector3 initPos = dialog.localPosition;
		initPos.x = 0;
		initPos.y = -Screen.height;
		Vector3 finPos = initPos;
		finPos.y = 0;
		
		dialog.positionFromTo(t, initPos, finPos, Easing.Back.easeOut);
		
		dialogShown = true;
	}
	
	/// <summary>
	/// Clears dialogShown at once; the dialog is hidden only after its 0.1 s slide down.
	/// </summary>
	public void hideDialog()
	{
		dialogShown = false;
		
		StartCoroutine(doHideDialog());
	}

	IEnumerator doHideDialog()
	{
		float t = 0.1f;

		Vector3 finalDialogPos = dialog.localPosition;
		finalDialogPos.x = 0;
		finalDialogPos.y = -Screen.height;

		dialog.to(t, UIAnimationProperty.Position, finalDialogPos, Easing.Linear.easeIn);

		yield return new WaitForSeconds(t);

		dialog.hidden = true;
	}

	void ShowSocialSignInDialog() {
		dialog.tag = DIALOG_SOCIAL_SIGN_IN;
		dialog.SetText("Sign in with Google to earn achievements?"); 
		dialog.SetStyle(DialogLayer.Style.SocialSignInYesNo);
		PushLayer(dialog, false);
	}

	/// <summary>
	/// Signed-in users see achievements directly; others are first asked to sign in.
	/// </summary>
	void OnAchievements() {
		GGSocialGaming social = GGSocialGaming.instance;
		
		if (social.isSignedIn()) {
			dontShowRateApp = true;
			social.displayAchivements();
		} else {
			ShowSocialSignInDialog();
		}
	}
	
	
	/// <summary>
	/// Created with null playedButtonName and false passed, which Start treats as no stage played.
	/// </summary>
	public class CarrerMainParims
	{
		public string playedButtonName;
		public bool passed;
		
		public static CarrerMainParims Default()
		{
			return new CarrerMainParims();
		}
	}
}
