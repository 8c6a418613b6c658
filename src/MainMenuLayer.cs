/*
 * Builds the main menu screen inside one Init call: three scaled main buttons centered in a row,
 * rate and like buttons in the bottom corners, an optional Giftiz button, right-to-left promo
 * icons, and a rank block with progress bar, score, stars and level text. Taps are forwarded to
 * the public events only when they have subscribers. Badges, the tutorial hand and the like reward
 * are shown or hidden by setting alpha, never by removing them. Init must run before
 * hideLikeReward, showTutorial and createPromoButton, because they read sprites Init creates.
 */
using UnityEngine;

public class MainMenuLayer : LayerBase
{
	public UISprite tutorialHand;
	
	public event OnClickAction onArcade;
	public event OnClickAction onLeague;
	public event OnClickAction onRate;
	public event OnClickAction onTournament;
	public event OnClickAction onLike;

	private UISprite likeReward;
	private UIToolkit sprites2;
	private UISprite exclamationBadge;
	private UISprite tournamentExclamationBadge;

	private UIButton arcade;
	/// <summary>
	/// Passed as the last argument to GGZoomButton.create for the arcade, league and tournament
	/// buttons only.
	/// </summary>
	private int buttonz = 4;
	
	public void showLeagueExclamationBadge(bool show)
	{
		// The badges exist only after Init, so an earlier call returns silently.
		if (exclamationBadge == null) return;
		Color c = exclamationBadge.color;
		c.a = show ? 1.0f : 0.0f;
		// An alpha that already matches skips the color write.
		if (exclamationBadge.color.a == c.a) return;
		exclamationBadge.color = c;
	}

	public void showTournamentExclamationBadge(bool show)
	{
		if (tournamentExclamationBadge == null) return;
		Color c = tournamentExclamationBadge.color;
		c.a = show ? 1.0f : 0.0f;
		if (tournamentExclamationBadge.color.a == c.a) return;
		tournamentExclamationBadge.color = c;
	}

	public void showTutorial(bool show)
	{
		// No null check here: tutorialHand must already be assigned, as Init does.
		Color c = tutorialHand.color;
		c.a = show ? 1.0f : 0.0f;
		if (tutorialHand.color.a == c.a) return;
		tutorialHand.color = c;
	}

	public void hideLikeReward(bool hide)
	{
		// Starting from white resets the sprite's RGB as well as its alpha.
		var color = Color.white;
		color.a = hide ? 0 : 1; 
		if (likeReward.color != color)
			likeReward.color = color;
	}

	public void Init (UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts)
	{
		this.sprites2 = sprites2;
		// Paired with endUpdates at the end of Init; every sprite and child is added between the
		// two calls.
		beginUpdates ();
		var padding = 10.0f;

		arcade = GGZoomButton.create(sprites2, "arcade-button.png", "arcade-button.png",0, 0, buttonz);
		// Shrinks the buttons so that three buttons and three paddings fit the screen width, never
		// enlarging them. Example: width 900, padding 10 gives (900-30)/3 = 290; a 340-wide button
		// gets 0.853.
		var resizeFactor = Mathf.Min(1.0f, (Screen.width - 3 * padding) / 3 / arcade.width);
		var scale = new Vector3(resizeFactor, resizeFactor, arcade.localScale.z);
		arcade.localScale = scale;
		// Puts arcade in the rightmost of three centered slots. With width 900, a scaled button
		// width of 290 and padding 10: 450 + 300*1.5 - 290 = 610. Positions are divided by
		// UI.scaleFactor because pixelsFromTopLeft takes unscaled pixels.
		arcade.pixelsFromTopLeft((int)((Screen.height * 0.5f - arcade.height) / UI.scaleFactor), (int)(((Screen.width * 0.5f) + (arcade.width + padding) * 3 * 0.5f - arcade.width) / UI.scaleFactor));
		arcade.onTouchUpInside += (_) => {
	    	if (onArcade != null)
	    		onArcade();
		};

		UIButton league = GGZoomButton.create(sprites2, "league-button.png", "league-button.png",0, 0, buttonz);
		league.localScale = scale;
		// Same vertical line as arcade, placed 1.5 button widths plus padding to the left of
		// arcade's x.
		league.pixelsFromTopLeft((int)((-arcade.localPosition.y - arcade.height * 0.5f)/ UI.scaleFactor), (int)(((arcade.localPosition.x - 1.5 * league.width  - padding)) /  UI.scaleFactor));
		league.onTouchUpInside += (_) => {
	    	if (onLeague != null)
	    		onLeague();
		};

		UIButton tournament = GGZoomButton.create(fonts, "tournament-button.png", "tournament-button.png", 0, 0, buttonz);
		tournament.localScale = scale;
		// Placed left of league by the same rule, so this code sets the order as tournament,
		// league, arcade from left to right.
		tournament.pixelsFromTopLeft((int)((-arcade.localPosition.y - arcade.height * 0.5f)/ UI.scaleFactor), (int)(((league.localPosition.x - 1.5 * tournament.width  - padding)) /  UI.scaleFactor));
		tournament.onTouchUpInside += (_) => {
	    	if (onTournament != null)
	    		onTournament();
		};
		if (ConfigBase.instance.useGiftiz)
		{
			GGUIGiftizButton.GGGiftizButton giftizButton = GGUIGiftizButton.FindInScene().GetButton(fonts);
			giftizButton.pixelsFromBottomRight(10, 10, UIyAnchor.Bottom, UIxAnchor.Right);
			addChild(giftizButton);
		}

	
		UIButton rate = UIZoomButton.create (sprites, "rate-button.png", "rate-button.png", 0, 0);
		rate.positionFromBottomLeft (0.01f, 0.01f, UIyAnchor.Bottom, UIxAnchor.Left);

		UIButton like = UIZoomButton.create (fonts, "like-button.png", "like-button.png", 0, 0);
		// With Giftiz in the bottom-right corner, like is stacked above rate in the bottom-left
		// with a gap of 5 scaled pixels.
		if (ConfigBase.instance.useGiftiz)
			like.pixelsFromTopLeft((int)((-rate.localPosition.y - rate.height * 0.5f - (5 * UI.scaleFactor) - like.height) / UI.scaleFactor), (int)((rate.localPosition.x - rate.width * 0.5f) / UI.scaleFactor));
		else 
			like.positionFromBottomRight (0.01f, 0.01f, UIyAnchor.Bottom, UIxAnchor.Right);
		like.onTouchUpInside += (_) => {
			if (onLike != null)
				onLike();
		};

		likeReward = fonts.addSprite("free-coins.png", 0, 0);
		// Anchored on the like button and shifted left by half its own width; hidden once the
		// player has liked the page.
		likeReward.pixelsFromTopLeft((int)((-like.localPosition.y - like.height * 0.5f) / UI.scaleFactor), (int)((like.localPosition.x - likeReward.width*0.5f) / UI.scaleFactor));
		addChild(new UISprite[] {likeReward});
		hideLikeReward(PlayerSettings.instance.Model.playerLikedFacebookPage);
		
		tutorialHand = sprites.addSprite("hand.png", 0, 0);
		// Offset 20% into the league button; it starts hidden until showTutorial(true).
		tutorialHand.pixelsFromTopLeft((int)((-league.position.y + league.height * 0.2f) / UI.scaleFactor), (int)((league.position.x + league.width * 0.2f) / UI.scaleFactor));
		showTutorial(false);

		// When rating is disabled, the rate button stays a child but is transparent and gets no
		// tap handler.
		if (!ConfigBase.instance.canUseRate)
		{
			var c = Color.white;
			c.a = 0;
			rate.color = c;
		}
		else
		{
			rate.onTouchUpInside += (_) => {
				if (onRate != null)
					onRate();
			};
		}
		
		
		exclamationBadge = CreateExclamationBadgeOn(league, scale);
		tournamentExclamationBadge = CreateExclamationBadgeOn(tournament, scale);

		
		// Promos are laid out from 10 scaled pixels inside the right edge leftwards, and each call
		// returns the width it used. The height is the space above arcade minus 60 scaled pixels,
		// with a floor of 30 scaled pixels.
		var promoSize = 110 * UI.scaleFactor;
		var rightPromoX = Screen.width - 10 * UI.scaleFactor;
		var heighForPromo = Mathf.Max(-arcade.localPosition.y - arcade.height * 0.5f - 60 * UI.scaleFactor, 30 * UI.scaleFactor);
		
		foreach (var promo in ConfigBase.instance.promoItems)
			rightPromoX -= createPromoButton(fonts, promo, heighForPromo, promoSize, rightPromoX);


		UIText futura19 = new UIText (fonts, "futura-19", "futura-19.png");
		var pl = PlayerSettings.instance;
		var rank = pl.Rank();
		// Rank is zero-based, so rank 0 shows as Level 1.
		var rankString = "Level " + (rank+1) + " "+ pl.NameForRank(rank);

		var progressBack = sprites2.addSprite ("progress-back.png", 0, 0);
		var progressBackY = -arcade.localPosition.y + arcade.height * 0.5f + 60 * UI.scaleFactor;
		progressBack.pixelsFromTopLeft ((int)(progressBackY / UI.scaleFactor), (int)(((Screen.width - progressBack.width)*0.5f)/UI.scaleFactor));
		// The fill starts one pixel inside the 25%-alpha background.
		var progress = UIProgressBar.create (sprites2, "progress-fill.png", (int)(progressBack.localPosition.x + 1), -(int)(progressBack.localPosition.y + 1)); 
		progress.resizeTextureOnChange = true;
		progress.value = pl.RankProgress();
		var progressColor = progressBack.color;
		progressColor.a = 0.25f;
		progressBack.color = progressColor;
		Debug.Log (progress);
		
		var pointsText = futura19.addTextInstance("Score: " + pl.Model.score, 0, 0);
		pointsText.pixelsFromTopLeft((int)((-progressBack.localPosition.y + progressBack.height / 2 + pointsText.height / 2 + padding * 0.25f) / UI.scaleFactor), (int)((progressBack.localPosition.x) / UI.scaleFactor));
		
		var posOfStarsRow = progressBack.localPosition.x / UI.scaleFactor;
		var bottomOfStarsRow = (-progressBack.localPosition.y - progressBack.height * 0.5f) / UI.scaleFactor;
		UISprite smallStarView = null;
		// Draws one small star per rank, each placed after the previous star by its width; rank 0
		// draws none.
		for (int i = 0; i < rank; i ++)
		{
			smallStarView = sprites.addSprite ("small-star.png", 0, 0);
			smallStarView.pixelsFromTopLeft((int)(bottomOfStarsRow - smallStarView.height * 0.25f / UI.scaleFactor), (int)(posOfStarsRow), UIyAnchor.Top, UIxAnchor.Left);
			posOfStarsRow += smallStarView.width / UI.scaleFactor;
			addChild(new []{smallStarView});
		}
		// The level text goes under the last star, or under the progress background when there are
		// no stars.
		var rankTextTop = smallStarView ?? progressBack;
		bottomOfStarsRow = (-rankTextTop.localPosition.y - rankTextTop.height * 0.5f) / UI.scaleFactor;
		posOfStarsRow = progressBack.localPosition.x / UI.scaleFactor;
		var rankText = futura19.addTextInstance(rankString, 0, 0);
		rankText.pixelsFromTopLeft((int)(bottomOfStarsRow - (rankText.height * 0.5f + padding * 0.25f) / UI.scaleFactor), (int)posOfStarsRow);
		addChild (new []{arcade, league, rate, exclamationBadge, tournamentExclamationBadge, tutorialHand, progressBack, progress, like, tournament});
		addChild(new []{pointsText, rankText});
		endUpdates ();		
	}
	
	/// <summary>
	/// Reads sprites2, so Init must assign it first. Takes x/y scale from the caller but keeps the
	/// badge's own z, and places the badge over the button's upper-right area.
	/// </summary>
	private UISprite CreateExclamationBadgeOn(UISprite button, Vector3 scaleVector)
	{
		var badge = sprites2.addSprite("exclamation-badge.png", 0, 0, 0);
		scaleVector.z = badge.localScale.z;
		badge.localScale = scaleVector;
		badge.pixelsFromTopLeft((int)((-button.position.y - (button.height * 0.5f + badge.height * 0.25f)) / UI.scaleFactor), (int)((button.position.x + (button.width * 0.5f - badge.width * 0.75f)) / UI.scaleFactor));
		// Hidden until MenuMain shows it.
		var c = badge.color;
		c.a = 0;
		badge.color = c;
		return badge;
	}

	/// <summary>
	/// Reads arcade's position, so it needs Init to have run. Example: height 150 and size 220 give
	/// resize 150/220 = 0.68; with scaleFactor 2 it returns 220*0.68 + 10 = 159.6.
	/// </summary>
	public float createPromoButton(UIToolkit fonts, ConfigBase.PromoListItem promo,
	                            float heightForCommercial, float commercialSize, float rightCommercialX)
	{
		var promoButton = GGZoomButton.create (fonts, promo.iconName, promo.iconName, 0, 0);
		var resize = Mathf.Min(heightForCommercial / commercialSize, 1f);
		var promoScale = promoButton.scale;
		promoScale.x = promoScale.y = resize;
		promoButton.scale = promoScale;
		promoButton.pixelsFromTopLeft ((int)((-arcade.localPosition.y - arcade.height * 0.5f - promoButton.height - 15 * UI.scaleFactor) / UI.scaleFactor), (int)((rightCommercialX - commercialSize * resize)/ UI.scaleFactor));
		promoButton.onTouchUpInside += (_) => {
			// A tap opens the store page for the promo's package name using the configured rate
			// provider.
			GGSupportMenu.instance.OpenStoreUrl (promo.packageName, ConfigBase.instance.rateProvider);
		};
		addChild (promoButton);
		// A promo without a badge still moves rightPromoX by its width for the next one.
		if (promo.badgeName == null || promo.badgeName == string.Empty)
			return commercialSize * resize + 5 * UI.scaleFactor;
		
		var badge = fonts.addSprite (promo.badgeName, 0, 0);

		badge.scale = promoScale;
		// The badge is right-aligned to rightCommercialX and uses the same scale as the icon.
		badge.pixelsFromTopLeft ((int)((-arcade.localPosition.y - arcade.height * 0.5f - commercialSize * resize - 15 * UI.scaleFactor) / UI.scaleFactor), (int)((rightCommercialX  - badge.width) / UI.scaleFactor));
		addChild (badge);
		return commercialSize * resize + 5 * UI.scaleFactor;
	}
}
