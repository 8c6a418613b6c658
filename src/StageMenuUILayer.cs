/*
 * Builds the stage menu's left column: a star total with a star icon, the current career flag as a
 * country button, a skills button carrying an exclamation badge, and an achievements button. Each
 * element is stacked below the position of the one before it. When the config lists promo items,
 * Init also lays out promo buttons from the right screen edge leftward. Update reshows the badge
 * every frame whenever any skill is buyable, and swaps the flag's texture frame to the career
 * controller's current flag using the toolkit kept from Init.
 */
using System;
using UnityEngine;

public class StageMenuUILayer : LayerBase
{
	public event OnClickAction onCountrySelect;
	public event OnClickAction onSkills;
	public event OnClickAction onAdClicked;
	public event OnClickAction onAchievements;

	/// <summary>
	/// Exposes the skills button; it is assigned once Init has built it.
	/// </summary>
	public GGZoomButton skills { get; private set; }


	private UISprite star;
	private UITextInstance starCount;
	private float padding;

	UISprite exclamationBadge;

	GGZoomButton flag;

	UIToolkit sprites;

	public void Init(UIToolkit sprites2, UIToolkit sprites, UIToolkit fonts, UIText futura19)
	{
		this.sprites = sprites;

		float layersOffset = 60 * UI.scaleFactor;

		padding = 5 * UI.scaleFactor;

		beginUpdates();

		starCount = futura19.addTextInstance("0", 0, 0);
		starCount.pixelsFromTopLeft((int)(layersOffset / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		addChild(starCount);

		star = sprites.addSprite("star-on.png", 0, 0);
		var size = star.localScale;
		// The star icon is drawn at half size next to the count.
		size.x = size.y = 0.5f;
		star.localScale = size;
		// Centers the star vertically on the count text and places it one padding past the text's
		// right edge.
		star.pixelsFromTopLeft((int)((-starCount.localPosition.y + (starCount.height - star.height) * 0.5f) / UI.scaleFactor), (int)((starCount.localPosition.x + starCount.width + padding) / UI.scaleFactor));
		addChild(star);

		var flagFilename = GameConstants.Instance.FlagFilename(CarrerController.instance.Flag());
		flag = GGZoomButton.create(sprites, flagFilename, flagFilename, 0, 0);
		size = flag.localScale;
		flag.localScale = size;
		flag.pixelsFromTopLeft((int)((-star.localPosition.y + star.height + padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		flag.onTouchUpInside += (a) => {
			onCountrySelect();
		};
		addChild(flag);

		var skillsButton = GGZoomButton.create(sprites2, "skills.png", "skills.png", 0, 0);
		// Each button in the column is placed below the previous one's position, offset by half
		// that element's height plus the padding.
		skillsButton.pixelsFromTopLeft((int)((-flag.localPosition.y + flag.height * 0.5f + padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		skillsButton.onTouchUpInside += (a) => {
			onSkills();
		};
		addChild(skillsButton);

		exclamationBadge = CreateExclamationBadgeOn(skillsButton, skillsButton.localScale, sprites2);
		exclamationBadge.hidden = true; //DEFAULT, FIND OUT IF SHOULD BE VISIBLE NEXT
		addChild(exclamationBadge);
		// The badge shows only while SkillsController reports that some item is buyable.
		SetHidden(exclamationBadge, !SkillsController.instance.isAnyItemBuyable());
		this.skills = skillsButton;

		var achievementButton = GGZoomButton.create(sprites, "google-game-services-icon.png", "google-game-services-icon.png", 0, 0);
		achievementButton.pixelsFromTopLeft((int)((-skillsButton.localPosition.y + skillsButton.height * 0.5f + padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		addChild(achievementButton);
		achievementButton.onTouchUpInside += (a) => {
			if(onAchievements != null)
				onAchievements();
		};

		if(ConfigBase.instance.promoItems.Count > 0) {
			var promoSize = 110 * UI.scaleFactor;
			var rightCommercialX = Screen.width - 10 * UI.scaleFactor;
			// The promo height is half the screen width shared among the promos, capped at 1.5
			// times the flag height. Example: width 800, two promos and a flag 100 high give
			// min(200, 150) = 150.
			var heightForCommercial = Mathf.Min(Screen.width * 0.5f / ConfigBase.instance.promoItems.Count, flag.height * 1.5f);
			foreach(var promo in ConfigBase.instance.promoItems) {
				// Each call returns the width it used, so the next promo lands further left. With
				// scale 1 and scaleFactor 1, each promo takes 110 + 5, so the right edges fall at
				// 790, 675 and so on.
				rightCommercialX -= createPromoButton(fonts, promo, heightForCommercial, promoSize, rightCommercialX, layersOffset + 15 * UI.scaleFactor);
			}			
		}

		SetStarCount(CarrerController.instance.TotalStars());

		endUpdates();
	}

	public float createPromoButton(UIToolkit fonts, ConfigBase.PromoListItem promo, float heightForCommercial, float commercialSize, float rightCommercialX, float y)
	{
		var button = GGZoomButton.create(fonts, promo.iconName, promo.iconName, 0, 0);

		// Shrinks the icon to fit the allowed height but never enlarges it; for example, 150 / 110
		// is capped to 1.
		float scale = Mathf.Min(heightForCommercial / commercialSize, 1);
		var s = button.scale;
		s.x = s.y = scale;
		button.scale = s;
		// The button's left edge is the given right edge minus the scaled promo size.
		button.pixelsFromTopLeft((int)(y / UI.scaleFactor), (int)((rightCommercialX - commercialSize * scale) / UI.scaleFactor));
		button.onTouchUpInside += (a) => {
			// Opens the store entry for the promo's package before notifying any listener.
			GGSupportMenu.instance.OpenStoreUrl(promo.packageName, ConfigBase.instance.rateProvider);
			if(onAdClicked != null)
				onAdClicked();
		};
		addChild(button);

		// A promo with no badge takes its width with no badge beside it.
		if(promo.badgeName == null || promo.badgeName == string.Empty) {
			return commercialSize * scale + 5 * UI.scaleFactor;
		}

		var commercialNewBadge = fonts.addSprite(promo.badgeName, 0, 0);
		commercialNewBadge.scale = s;
		// The badge takes its button's scale and sits above the button by half the button height
		// plus 15 scaled pixels. It is right-aligned to the promo's right edge.
		commercialNewBadge.pixelsFromTopLeft((int)((-button.localPosition.y - button.height * 0.5f - 15 * UI.scaleFactor) / UI.scaleFactor), (int)((rightCommercialX - commercialNewBadge.width) / UI.scaleFactor));
		addChild(commercialNewBadge);
		return commercialSize * scale + 5 * UI.scaleFactor;
	}

	public bool isFingerTouching()
	{
		// Only GGZoomButton children are checked; if any of them is under a finger, the method
		// returns true.
		foreach(var element in _children) {
			var button = element as GGZoomButton;
			if(button == null) continue;
			if(button.isFingerTouching)
				return true;
		}
		return false;
	}

	public override void Update ()
	{
		SetHidden(exclamationBadge, !SkillsController.instance.isAnyItemBuyable());
		UITextureInfo info = sprites.textureInfoForFilename(GameConstants.Instance.FlagFilename(CarrerController.instance.Flag()));
		// Both the normal and the highlighted frames are pointed at the current flag, so a country
		// change shows without rebuilding the button.
		flag.uvFrame = flag.highlightedUVframe = info.uvRect;

	}

	public void SetStarCount(int count) {
		starCount.text = count.ToString();
		star.pixelsFromTopLeft((int)((-starCount.localPosition.y + (starCount.height - star.height) * 0.5f) / UI.scaleFactor), (int)((starCount.localPosition.x + starCount.width + padding) / UI.scaleFactor));
	}


	UISprite CreateExclamationBadgeOn(UISprite button, Vector3 scaleVector, UIToolkit sprites2)
	{
		var badge = sprites2.addSprite("exclamation-badge.png", 0, 0);
		// The badge copies the button's x and y scale but keeps its own z scale.
		scaleVector.z = badge.localScale.z;
		badge.localScale = scaleVector;
		// The badge is placed from the button's position, offset by half the button's size, then
		// shifted by a quarter of the badge height and three quarters of its width so that it
		// overlaps the button's edge.
		badge.pixelsFromTopLeft((int)((-button.position.y - (button.height * 0.5f + badge.height * 0.25f)) / UI.scaleFactor), (int)((button.position.x + (button.width * 0.5f - badge.width * 0.75f)) / UI.scaleFactor));

		return badge;
	}

}
