/*
 * Builds the whole tournament screen once in Init from TournamentController's current state;
 * nothing on it changes afterwards. Texts stack down from the top, each placed from the one above
 * it. The entrant grid fills the space between the lowest of those texts or the token and the back
 * arrow. The buttons only raise onBack and onPlay, leaving the action to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoModels;

/// <summary>
/// Tournament screen: the round, the next opponent, the token and medal tally of this tournament
/// type, every entrant with its wins, a play button while the tournament runs and a back arrow.
/// </summary>
public class TournamentLayer : LayerBase
{
	public event OnClickAction onBack;
	public event OnClickAction onPlay;

	float padding;

	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts, UIText futura14, UIText futura19)
	{
		TournamentController tournament = TournamentController.instance;
		// Padding is in screen pixels; every pixelsFromTopLeft call divides by UI.scaleFactor to
		// get back to unscaled units.
		padding = 10 * UI.scaleFactor;

		beginUpdates();

		string token = tournament.TokenFilenameForCurrentTournament();
		UISprite tokenSprite = fonts.addSprite(token, 0, 0);
		tokenSprite.pixelsFromTopLeft((int)(padding / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		addChild(tokenSprite);

		// The tally is kept per tournament type; the type is found from the token it shows.
		int type = (int)TournamentController.Tournaments.Friendly;
		// With no matching token the tally stays Friendly's; with several matches the last in enum
		// order wins.
		foreach (TournamentController.Tournaments t in System.Enum.GetValues(typeof(TournamentController.Tournaments))) {
			if (TournamentController.TokenFilenameForTournament(t) == token)
				type = (int)t;
		}
		ScoreDAO score = tournament.scoreForTournament(type);

		bool complete = tournament.isTournamentComplete();
		LeagueMemberDAO next = tournament.NextOpponent();
		// The code takes -localPosition.y as a text's top, so adding its height and padding gives
		// the next line's top.
		UITextInstance text = AddCentredText(futura19, complete ? "Tournament Over" : tournament.NameForCurrentRound(), padding);
		// Without this line the medal tally sits right under the heading, since text still points
		// at it.
		if (!complete && next != null)
			text = AddCentredText(futura14, "Next: " + NameFor(next), -text.localPosition.y + text.height + padding);
		text = AddCentredText(futura14, "Gold " + score.gold + "  Silver " + score.silver + "  Bronze " + score.bronze, -text.localPosition.y + text.height + padding);

		var backButton = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", 0, 0);
		backButton.pixelsFromTopLeft((int)((Screen.height - backButton.height - padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		backButton.onTouchUpInside += (a) => {
			if (onBack != null)
				onBack();
		};
		addChild(backButton);

		var playButton = UIZoomButton.create(sprites2, "play-button.png", "play-button.png", 0, 0);
		playButton.pixelsFromTopLeft((int)((Screen.height - playButton.height - padding) / UI.scaleFactor), (int)((Screen.width - playButton.width - padding) / UI.scaleFactor));
		playButton.onTouchUpInside += (a) => {
			if (onPlay != null)
				onPlay();
		};
		// The play button is hidden once the tournament is complete.
		playButton.hidden = complete;
		addChild(playButton);

		// Entrants in bracket order, in two columns between the texts and the buttons; the flags
		// shrink so the rows fit, never grow.
		List<LeagueMemberDAO> entrants = tournament.ParticipantsForRound(0, false);
		// Rows round up: 8 entrants give 4 rows; 7 give 4, with the second column one short.
		int rows = (entrants.Count + 1) / 2;
		// The grid starts below whichever is lower, the last text or the token in the top-left
		// corner.
		float top = Mathf.Max(-text.localPosition.y + text.height, -tokenSprite.localPosition.y + tokenSprite.height) + padding;
		float rowHeight = (-backButton.localPosition.y - backButton.height * 0.5f - padding - top) / rows;
		UITextureInfo flagInfo = sprites.textureInfoForFilename(GameConstants.Instance.FlagFilename(0));
		// Every flag is scaled by flag 0's size; with rowHeight 70, padding 10 and an
		// 80-pixel-high flag, sc = (70 - 10) / 80 = 0.75, and a 50-pixel flag would give 1.2,
		// capped at 1.
		float sc = Mathf.Min(1, (rowHeight - padding) / flagInfo.sourceSize.y);
		for (int i = 0; i < entrants.Count; i++) {
			LeagueMemberDAO member = entrants[i];
			// i / rows picks the column: with 4 rows, entrants 0 to 3 sit at the left and 4 to 7
			// start at half the screen width.
			float x = padding + i / rows * Screen.width * 0.5f;
			float y = top + i % rows * rowHeight;
			UISprite flag = sprites.addSprite(GameConstants.Instance.FlagFilename(member.flag), 0, 0);
			flag.localScale = new Vector3(sc, sc, flag.localScale.z);
			flag.pixelsFromTopLeft((int)(y / UI.scaleFactor), (int)(x / UI.scaleFactor));
			addChild(flag);
			UITextInstance entrant = futura14.addTextInstance(NameFor(member) + "  wins: " + member.wins, 0, 0);
			// The name is centred vertically on its flag and placed padding to the right of it.
			entrant.pixelsFromTopLeft((int)((y + (flag.height - entrant.height) * 0.5f) / UI.scaleFactor), (int)((x + flag.width + padding) / UI.scaleFactor));
			addChild(entrant);
		}

		endUpdates();
	}

	string NameFor(LeagueMemberDAO member)
	{
		return member.isHuman ? "You" : LeagueController.instance.NameForFlag(member.flag);
	}

	UITextInstance AddCentredText(UIText font, string s, float top)
	{
		UITextInstance text = font.addTextInstance(s, 0, 0);
		// Centred across the screen: on a 960-pixel screen, a 200-pixel text starts at 380.
		text.pixelsFromTopLeft((int)(top / UI.scaleFactor), (int)((Screen.width - text.width) * 0.5f / UI.scaleFactor));
		addChild(text);
		return text;
	}
}
