/*
 * Builds a skill-upgrade screen with one zoom button per skill in a centered row, a level and cost
 * label under each button, a back button, a like button with a free-coins sprite, and a coin
 * counter with a coin icon beside it. Init creates and positions everything and stores each button
 * and its labels in the matching ButtonDesc, so RefreshUI and later calls only work after Init.
 * Pressing a skill button asks SkillsController for that skill's next buyable item and raises
 * onBuy with it. Update copies the coin count and like status from PlayerSettings every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillsUpgradeLayer : LayerBase
{
	public delegate void OnBuySkillAction (SkillsController.SkillBuyableItem item);
	public event OnBuySkillAction onBuy;
	public event OnClickAction onBack;
	public event OnClickAction onLike;

	private float vertPadding;
	private UITextInstance coins;
	private UISprite coinsCoin;
	private int buttonz = 4;
	/// <summary>
	/// Holds one entry per skill, in row order; Init fills the list and RefreshUI walks it to
	/// rewrite each pair of labels.
	/// </summary>
	private List<ButtonDesc> skills = new List<ButtonDesc>();

	private UISprite likeReward;

	/// <summary>
	/// Ties a skill's sprite filename and its controller key to the button and label instances that
	/// Init creates for it.
	/// </summary>
	public class ButtonDesc
	{
		public string name;
		public string skillKey;
		public UIButton button;
		public UITextInstance level;
		public UITextInstance cost;

		public ButtonDesc(string name, string skillKey)
		{
			this.name = name;
			this.skillKey = skillKey;
		}
	}

	public void Init(UIToolkit sprites2, UIToolkit fonts, UIText futura14, UIText futura19)
	{
		var padding = 10 * UI.scaleFactor;
		skills.Add(new ButtonDesc("precission.png", "precission"));
		skills.Add(new ButtonDesc("strength.png", "strength"));
		skills.Add(new ButtonDesc("stillness.png", "stillness"));

		var info = sprites2.textureInfoForFilename("strength.png");
		// This scale lets every button fit in one row with padding on both sides, and it never
		// goes above 1. Example: screen width 1080, padding 20, three skills and a source width of
		// 400 give (1080 - 80) / 3 / 400 ≈ 0.83.
		float sc = Mathf.Min(1, (Screen.width - (skills.Count + 1) * padding) / skills.Count / info.sourceSize.x);
		vertPadding = 5 * UI.scaleFactor;

		beginUpdates();
		// This is the left edge of the first button: half of the space left after the scaled
		// buttons and the gaps between them. With the numbers above it is (1080 - 40 - 1000) * 0.5
		// = 20, and each button then moves the edge on by its width plus padding.
		float width = (Screen.width - (skills.Count - 1) * padding - skills.Count * info.sourceSize.x * sc) * 0.5f;
		foreach (ButtonDesc skill in skills) {
			UIButton button = GGZoomButton.create(sprites2, skill.name, skill.name, 0, 0, buttonz);
			button.localScale = new Vector3(sc, sc, button.localScale.z);
			// Buttons sit just above the vertical middle. Throughout this layer, positions are
			// divided by UI.scaleFactor before they reach pixelsFromTopLeft.
			button.pixelsFromTopLeft((int)((Screen.height * 0.5f - button.height) / UI.scaleFactor), (int)(width / UI.scaleFactor));
			width += button.width + padding;
			// Copies the loop variable so that each handler captures its own entry rather than a
			// shared iteration variable.
			var buttonDesc = skill;
			button.onTouchUpInside += (a) => {
				onButtonPressed(buttonDesc);
			};
			addChild(button);

			skill.button = button;

			var level = futura14.addTextInstance("LEVEL 1/10", 0, 0);
			// Centers the label under the button: the negated localPosition.y serves as the top
			// offset, and half the label width is taken off the button's x.
			level.pixelsFromTopLeft((int)((-button.localPosition.y + button.height * 0.5f + vertPadding) / UI.scaleFactor), (int)((button.localPosition.x - level.width * 0.5f) / UI.scaleFactor));
			addChild(level);
			skill.level = level;

			var cost = futura14.addTextInstance("COST 100", 0, 0);
			cost.pixelsFromTopLeft((int)((-level.localPosition.y + level.height + vertPadding) / UI.scaleFactor), (int)((button.localPosition.x - cost.width * 0.5f) / UI.scaleFactor));
			addChild(cost);
	
			skill.cost = cost;
		}
	
		var backButton = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", 0, 0);
		backButton.pixelsFromTopLeft((int)((Screen.height - backButton.height - padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		backButton.onTouchUpInside += (a) => {
			if(onBack != null)
				onBack();
		};
		addChild(backButton);

		var likeButton = UIZoomButton.create(fonts, "like-button.png", "like-button.png", 0, 0);
		likeButton.pixelsFromTopLeft((int)((Screen.height - likeButton.height - padding) / UI.scaleFactor), (int)((backButton.localPosition.x + backButton.width * 0.5f + padding) / UI.scaleFactor));
		likeButton.onTouchUpInside += (a) => {
			onLike();
		};
		addChild(likeButton);

		likeReward = fonts.addSprite("free-coins.png", 0, 0);
		likeReward.pixelsFromTopLeft((int)((-likeButton.localPosition.y - likeButton.height * 0.5f - likeReward.height * 0.5f) / UI.scaleFactor), (int)((likeButton.localPosition.x - likeReward.width * 0.5f) / UI.scaleFactor));
		addChild(likeReward);

		// The free-coins sprite shows only while the player has not liked the page.
		likeReward.hidden = PlayerSettings.instance.Model.playerLikedFacebookPage;

		coins = futura19.addTextInstance(PlayerSettings.instance.Model.coins.ToString(), 0f, 0f);
		coins.pixelsFromTopLeft((int)(60 * UI.scaleFactor / UI.scaleFactor), 10);
		addChild(coins);

		coinsCoin = sprites2.addSprite("coin.png", 0, 0);
		coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height) * 0.5f) / UI.scaleFactor), (int)((coins.localPosition.x + coins.width + 10 * UI.scaleFactor) / UI.scaleFactor));
		addChild(coinsCoin);

		RefreshUI();

		endUpdates();
	}

	/// <summary>
	/// Polls the player model every frame, so the coin count and like reward stay current without
	/// callers pushing updates.
	/// </summary>
	public override void Update ()
	{
		SetCoinCount(PlayerSettings.instance.Model.coins);
		SetHidden(likeReward, PlayerSettings.instance.Model.playerLikedFacebookPage);
	}

	public void RefreshUI() {
		SkillsController skillsController = SkillsController.instance;
		foreach(ButtonDesc desc in skills) {
			SkillsController.SkillBuyableItem item = skillsController.nextBuyableItemForKey(desc.skillKey);
			// A null next item means the skill has no further level, so the level label reads MAX
			// and the cost label is blanked.
			bool maxLevel = (item == null);
			
			UIButton button = desc.button;
			UITextInstance level = desc.level;
			UITextInstance cost = desc.cost;
			if(maxLevel) {
				level.text = "MAX";
				cost.text = string.Empty;
			} else {
				level.text = "Level " + item.level.ToString();
				cost.text = "Cost " + item.price.ToString();
			}
			// The text width changes with the new string, so the level label is recentered under
			// its button.
			level.pixelsFromTopLeft((int)((-button.localPosition.y + button.height * 0.5f + vertPadding) / UI.scaleFactor), (int)((button.localPosition.x - level.width * 0.5f) / UI.scaleFactor));

			coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height) * 0.5f) / UI.scaleFactor), (int)((coins.localPosition.x + coins.width + 10 * UI.scaleFactor) / UI.scaleFactor));
		}

		SetCoinCount(PlayerSettings.instance.Model.coins);
	}

	private void SetCoinCount(int count) {
		coins.text = count.ToString();
		// The coin icon follows the counter's width, so it is moved after every text change to
		// stay 10 scaled pixels to the counter's right.
		coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height) * 0.5f) / UI.scaleFactor), (int)((coins.localPosition.x + coins.width + 10 * UI.scaleFactor) / UI.scaleFactor));
	}

	private void onButtonPressed(ButtonDesc skill) {
		SkillsController skillsController = SkillsController.instance;
		// The item is fetched again at press time rather than cached, so a skill that reached max
		// level since the last refresh raises nothing.
		SkillsController.SkillBuyableItem item = skillsController.nextBuyableItemForKey(skill.skillKey);
		if(item == null) {
			return;
		}

		onBuy(item);
	}
}
