/*
 * Builds the end-of-level dialog: three star slots, a title, a subtitle, and restart and menu
 * buttons that stay hidden until a Show method fills in the text and lays them out. ShowWinDialog
 * and ShowDialogForTournament first show the stars already earned, then re-skin the menu button
 * and centre the visible buttons with ShowButtons. If stars were gained, they start AnimateInStars
 * on animHost, because coroutines need a MonoBehaviour. ChangeText re-centres a text on every
 * change because its width depends on its content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDoneDialog : LayerBase
{
    int z = -1;
    UISprite dialog;
    List<StarDesc> stars = new List<StarDesc>();
    UITextInstance title;
    UITextInstance subtitle;
    MonoBehaviour animHost;
    GGZoomButton restartButton;
    GGZoomButton menuButton;
    UIToolkit sprites;
    UISprite menuExclamation;

    public event OnClickAction onDone;
    
    public void Init(UIToolkit sprites, UIText font, MonoBehaviour animHost)
    {
        this.sprites = sprites;
        beginUpdates();
        this.animHost = animHost;
        dialog = sprites.addSprite("dialog.png", 0, 0, z);
        dialog.positionCenter();
        this.addChild(dialog);
        
        // The star row is centred on screen; with scale 1, 64-pixel stars and a 1024-pixel screen,
        // the row is 2*10 + 3*64 = 212 wide and the stars start at x 406, 480 and 554.
        float starPadding = 10 * UI.scaleFactor;
        UITextureInfo starOnInfo = sprites.textureInfoForFilename("star-on.png");
        float totalStarsWidth = starPadding * 2 + starOnInfo.sourceSize.x * 3;
        float starX = (Screen.width - totalStarsWidth) * 0.5f;
        UISprite starOff = null;
        for (int i = 0; i < 3; i++ ) {
            starOff = sprites.addSprite("star-off.png",0,0, z-1);
            starOff.pixelsFromTopLeft((int)((-dialog.localPosition.y + starPadding) / UI.scaleFactor), (int)(starX/UI.scaleFactor));
            // The lit star is placed at the unlit star's position; only its alpha changes later,
            // so a slot that has not been earned still shows its unlit star.
            UISprite starOn = sprites.addSprite("star-on.png",0,0, z-1);
            starOn.pixelsFromTopLeft((int)(-starOff.localPosition.y / UI.scaleFactor), (int)(starOff.localPosition.x / UI.scaleFactor));
            starOn.centerize();
            this.addChild(starOn, starOff);
            StarDesc desc = new StarDesc();
            desc.starOn = starOn;
            desc.starOff = starOff;
            stars.Add(desc);
            starX += starPadding + starOn.width;
        }
        float textPadding = 15 * UI.scaleFactor;
        Color textColor = Color.black;
        title = font.addTextInstance("", 0, 0, 1f, z - 1, textColor);
        // The title is placed below the star row. Its x comes from the width of the empty text,
        // and ChangeText corrects it once real text is set.
        title.pixelsFromTopLeft((int)((-starOff.localPosition.y + starOff.height + textPadding) / UI.scaleFactor), (int)(((Screen.width - title.width) * 0.5f) / UI.scaleFactor));

        addChild(title);
        
        subtitle = font.addTextInstance("", 0, 0, 1f, z - 1, textColor);
        subtitle.pixelsFromTopLeft((int)((-title.localPosition.y + title.height + textPadding) / UI.scaleFactor), (int)(((Screen.width - subtitle.width) * 0.5f) / UI.scaleFactor));
        this.addChild(subtitle);
        
        float restartPadding = 10 * UI.scaleFactor;

        restartButton = GGZoomButton.create(sprites, "restart-button.png", "restart-button.png", 0, 0, z - 1);
        // The restart button is anchored to the dialog's bottom edge minus padding; ShowButtons
        // sets its x later.
        restartButton.pixelsFromTopLeft((int)((-dialog.localPosition.y + dialog.height - restartButton.height - restartPadding) / UI.scaleFactor), 0);
        restartButton.onTouchUpInside += (arg1) => {
            Application.LoadLevel(Application.loadedLevel);
        };
        restartButton.hidden = true;
        this.addChild(restartButton);

        menuButton = GGZoomButton.create(sprites, "menu-button.png", "menu-button.png", 0, 0, z - 1);
        menuButton.pixelsFromTopLeft((int)((-restartButton.localPosition.y - menuButton.height * 0.5f) / UI.scaleFactor), 0);
        // The handler always raises onDone; changing this button's texture to next or menu does
        // not change what it does.
        menuButton.onTouchUpInside += (arg1) => {
            if (onDone != null) {
                onDone();
            }
        };
        menuButton.hidden = true;
        this.addChild(menuButton);

        menuExclamation = CreateExclamationBadgeOn(menuButton, menuButton.localScale, sprites);
        menuExclamation.hidden = true;
		this.addChild(menuExclamation);

        this.endUpdates();
    }

    public string medalName(int stars)
    {
        // Any count other than 3 or 2, including 0 or more than 3, is reported as Bronze.
        switch (stars) {
            case 3:
                return "Gold";
            case 2:
                return "Silver";
            case 1:
            default:
                return "Bronze";
        }
    }

    public void ShowButtons(params GGZoomButton[] buttons)
    {
        if (buttons.Length < 1) {
            return;
        }
        float buttonsDistance = 5 * UI.scaleFactor;
        // Every button takes the first button's width. For example, two 100-wide buttons at scale
        // 1 need 205, so in a dialog at x 200 that is 400 wide they start at 297.5 and 402.5.
        float buttonWidth = buttons[0].width;
        float totalButtonsWidth = (buttons.Length - 1) * buttonsDistance + buttons.Length * buttonWidth;
        float buttonX = dialog.localPosition.x + (dialog.width - totalButtonsWidth) * 0.5f;
        foreach (GGZoomButton sprite in buttons)
        {
            // The y is rebuilt from each button's current y, using the same half-height offset
            // applied when menuButton was placed.
            sprite.pixelsFromTopLeft((int)((-sprite.localPosition.y - sprite.height * 0.5f) / UI.scaleFactor), (int)((buttonX) / UI.scaleFactor));
            buttonX += buttonWidth + buttonsDistance;
            sprite.hidden = false;
        }
    }

    /// <summary>
    /// Shows the dialog for tournament.
    /// </summary>
    /// <param name='tournament'>
    /// Tournament.
    /// </param>
    /// <param name='coins'>
    /// Coins.
    /// </param>
    /// <param name='prevStars'>
    /// Previous number of stars (before level).
    /// </param>
    /// <param name='numStars'>
    /// Current number of stars.
    /// </param>
    public void ShowDialogForTournament(TournamentController tournament, int coins, int prevStars, int numStars)
    {
        string coinsString = string.Empty;
        if (coins > 0) {
			coinsString = "Coins: " + coins;
        }
        restartButton.hidden = true;
        ChangeText(coinsString, subtitle);
        
        // While the tournament is still running, only a next button is shown with no stars;
        // results appear after the last round.
        if (!tournament.isTournamentComplete()) {
            ChangeText("Next: " + tournament.NameForCurrentRound(), title);
            SetVisibleStarCount(0);
            UITextureInfo nextButtonInfo = sprites.textureInfoForFilename("next-button.png");
            menuButton.uvFrame = menuButton.highlightedUVframe = nextButtonInfo.uvRect;
            ShowButtons(menuButton);
        } else {
            SetVisibleStarCount(prevStars);
            if (numStars == 0) {
                ChangeText("You Lose, Try Again.", title);
            } else {
                ChangeText(medalName(numStars) + " Medal!", title);
            }
            bool isNext = numStars > 0;
            UITextureInfo buttonTextures = sprites.textureInfoForFilename(isNext ? "next-button.png" : "menu-button.png");
            menuButton.uvFrame = menuButton.highlightedUVframe = buttonTextures.uvRect;
            ShowButtons(menuButton);
            if (numStars > prevStars) {
                animHost.StartCoroutine(AnimateInStars(prevStars, numStars));
            }
        }

    }

    public void ShowWinDialog(int prevNumStars, int numStars, int coins)
    {
        SetVisibleStarCount(prevNumStars);
        bool isNext = numStars > 0;
        ChangeText("Coins: +" + coins, subtitle);

        

        string title = "You Win!";
        // These branches are checked in order: a gain over an earlier nonzero count says Improved
        // and a first gain says Level Cleared. For example, 0 to 1 gives "Level Cleared! 1 Star"
        // and 1 to 3 gives "Improved to 3 stars!". With no gain, any star is a win and zero is a
        // loss.
        if (numStars > prevNumStars && prevNumStars > 0) {
            title = "Improved to " + numStars + " stars!";
        } else if(numStars > prevNumStars) {
            title = "Level Cleared! " + numStars + (numStars == 1 ? " Star" : " Stars");
        } else if (numStars > 0) {
            title = "You Win!";
        } else {
            title = "You Lose, Try Again.";
        }
        ChangeText(title, this.title);

		UITextureInfo buttonTextures = sprites.textureInfoForFilename(isNext ? "next-button.png" : "menu-button.png");
        menuButton.uvFrame = menuButton.highlightedUVframe = buttonTextures.uvRect;

        ShowButtons(restartButton, menuButton);

        // The badge is repositioned after ShowButtons because it follows the menu button's new
        // spot.
        if (SkillsController.instance.isAnyItemBuyable()) {
            RepositionExclamationBadgeOn(menuButton, menuExclamation);
            menuExclamation.hidden = false;
        }

        if (numStars > prevNumStars) {
            animHost.StartCoroutine(AnimateInStars(prevNumStars, numStars));
        }
    }

    IEnumerator AnimateInStars(int start, int end)
    {
        // Only end is clamped to the three slots. After a 0.5 s wait, each star waits another 0.5
        // s, then spends 0.25 s growing from twice its size and fading in from zero alpha. Going
        // from 1 to 3 stars animates slots 1 and 2 and takes 2 s in total.
        end = Mathf.Clamp(end, 0, stars.Count);
        float delay = 0.5f;
        float duration = 0.25f;
        yield return new WaitForSeconds(delay);
        for (int i = start; i < end; i++) {
            UISprite spriteOn = stars[i].starOn;
            Vector3 startScale = spriteOn.localScale;
            yield return new WaitForSeconds(delay);
            startScale.x = startScale.y = 2f;
            spriteOn.scaleFromTo(duration, startScale, spriteOn.localScale, Easing.Linear.easeOut);
            spriteOn.alphaFromTo(duration, 0f, 1f, Easing.Linear.easeOut);
            yield return new WaitForSeconds(duration);
        }
    }

    private void ChangeText(string textText, UITextInstance text)
    {
        text.text = textText;
        // Keeps the current y and centres the text horizontally using its new width.
        text.pixelsFromTopLeft((int)(-text.localPosition.y / UI.scaleFactor), (int)(((Screen.width - text.width) * 0.5f) / UI.scaleFactor));
    }

    public void SetVisibleStarCount(int count)
    {
        Color normalColor = Color.white;
        Color hiddenColor = normalColor;
        hiddenColor.a = 0f;
        for (int i = 0; i < stars.Count; i++) {
            // Stars that are not shown get zero alpha instead of being hidden, which lets
            // AnimateInStars fade them in; a count of 3 or more shows all stars, and 0 or less
            // shows none.
            stars[i].starOn.color = i < count ? normalColor : hiddenColor;
        }
    }

    private UISprite CreateExclamationBadgeOn(UISprite button, Vector3 scaleVector, UIToolkit sprites)
    {
        UISprite exclamationBadge = sprites.addSprite("exclamation-badge.png", 0, 0, z - 2);
        // The badge copies the button's x and y scale but keeps its own z scale.
        scaleVector.z = exclamationBadge.localScale.z;
        exclamationBadge.localScale = scaleVector;
        RepositionExclamationBadgeOn(button, exclamationBadge);
        return exclamationBadge;
    }

    private void RepositionExclamationBadgeOn(UISprite button, UISprite exclamationBadge)
    {
        // The badge is offset from the button's world position by half the button's size, then
        // pulled back by a quarter of the badge's height and 70% of its width.
        exclamationBadge.pixelsFromTopLeft(
            (int)((-button.position.y - (button.height * 0.5f + exclamationBadge.height * 0.25f)) / UI.scaleFactor),
            (int)((button.position.x + (button.width * 0.5f - exclamationBadge.width * 0.7f)) / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);   
    }

    public class StarDesc
    {
        public UISprite starOn;
        public UISprite starOff;
    }
}
