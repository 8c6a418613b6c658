/*
 * A career-map stage button that holds its match settings and starts the match. Awake records the
 * rest pose and mesh height and shows the button as inactive. Start then reads the saved result
 * for this stage; if it earned at least one star, the button is activated, shows its star count
 * and activates each StageButton listed in next. Inactive buttons ignore input. Active ones sink
 * while held and hand themselves to CareerMain on click. StageParams.LoadLevel either sets up a
 * friendly tournament or fills MatchController's parameters for a single career match, then loads
 * the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExtensionMethods;
using ProtoModels;

public class StageButton : ButtonBase
{

	[Serializable]
	public class StageParams
	{
		/// <summary>
		/// Set in Awake to the object's name, the same key used to look up the saved stage result;
		/// it is passed on to the tournament or match.
		/// </summary>
		public string buttonName
		{
			get;
			set;
		}
		public int numberOfStarsToPlay;
		public string stage = "ArcherySceen3";
		public string location = "PlayerPosition";
		/// <summary>
		/// A non-empty locationSemi makes the stage a tournament; then the four round locations are
		/// used instead of location.
		/// </summary>
		public string locationSemi = string.Empty;
		public string locationQuarter = string.Empty;
		public string locationThirdPlacePlayoff = string.Empty;
		public string locationFinals = string.Empty;
		public int difficulty;

		public int opponentFlag;
		public string opponentName = "AI";
        public string stageName = string.Empty;
		public int pointsFor1Star;
		public int pointsFor2Stars;
		public int pointsFor3Stars;

		public int wind;
		public int arrows = 5;

		/// <summary>
		/// Maps 1 to medium and 2 to hard; every other value, including 0, maps to easy.
		/// </summary>
		public static PlayerInventory.Item toDifficulty(int difficulty)
		{
			switch(difficulty)
			{
			case 1:
				return PlayerInventory.Item.MediumModeItem;
			case 2:
				return PlayerInventory.Item.HardModeItem;
			default:
				return PlayerInventory.Item.EasyModeItem;
			}
		}

		public bool isTournament()
		{
			return !string.IsNullOrEmpty(locationSemi);
		}

		/// <summary>
		/// An empty name or "AI" is replaced by the league's name for opponentFlag.
		/// </summary>
		public string NameForOpponent()
		{
			if(opponentName == string.Empty ||
			   opponentName == "AI")
			{
				return LeagueController.instance.NameForFlag(opponentFlag);
			}
			return opponentName;
		}

		public void LoadLevel()
		{
			if(isTournament())
			{
				TournamentController.instance.CreateTournament(
						(int)TournamentController.Tournaments.Friendly,
						CarrerController.instance.Flag(),	//player's flag
						stage,								//select scene
						locationSemi,						//select params
						locationQuarter, 
						locationThirdPlacePlayoff, 
						locationFinals, 
						buttonName
					);
				Application.LoadLevel("TournamentScene");
				return;
			}

			MatchController.MatchParameters parameters = MatchController.MatchParameters.CreateDefault();
			parameters.difficulty = StageParams.toDifficulty(difficulty);
			parameters.player1Flag = CarrerController.instance.Flag();
			// Wraps the flag index into the flag table, e.g. 27 with 25 flags becomes 2.
			parameters.player2Flag = opponentFlag % GameConstants.Instance.FlagsFilenames.Length;
			parameters.player2Name = NameForOpponent();
			parameters.numberOfStarsRequiredToPlay = numberOfStarsToPlay;
			parameters.buttonName = buttonName;
			parameters.gameMode = MatchController.GameMode.GameModeCareer;
			parameters.location = location;
			parameters.windStrength = wind;
			parameters.numArrows = arrows;
			parameters.pointsFor2Stars = pointsFor2Stars;
			parameters.pointsFor3Stars = pointsFor3Stars;

			// Stored in a static field before the load, because loading a scene replaces the
			// current scene's objects.
			MatchController.InitParameters = parameters;
			Application.LoadLevel(stage); 
		}
	}

	public StageParams stageParams;

	/// <summary>
	/// Stages unlocked once this one has at least one star; entries without a StageButton are
	/// skipped.
	/// </summary>
	public List<Transform> next = new List<Transform>();

	protected bool isStageActive;

	protected Transform myTransform;
	protected Vector3 initialPos;
	/// <summary>
	/// Mesh y extent times the z scale; used to sink the button by 35% of it when inactive and 40%
	/// while pressed.
	/// </summary>
	protected float height;

	private CareerMain main;

	void Awake ()
	{
		main = CareerMain.Find();

		myTransform = transform;
		initialPos = myTransform.localPosition;

		stageParams.buttonName = name;

		height = transform.GetComponent<MeshFilter>().sharedMesh.bounds.size.y * myTransform.localScale.z;

		// Every Awake runs before any Start, so a button that a predecessor's Start activates is
		// not reset here.
		SetStageActive(false);
	}
	
	void Start ()
	{
		CarrerController controller = CarrerController.instance;
		CarrerStageDAO dao = controller.passedStage(transform.name);
        // A missing result or zero stars leaves the button in the inactive state set by Awake.
        bool alreadyPassed = dao != null && dao.stars > 0;
        if(!alreadyPassed) return;

		SetStageActive(true);
		SetStars(dao.stars);

		if(this.next != null)
		{
			foreach(Transform next in this.next)
			{
				StageButton b = next.GetComponent<StageButton>();
				if(b != null)
				{
					b.SetStageActive(true);
				}
			}
		}
	}
	
	public void SetStageActive(bool active)
	{
		isStageActive = active;

		Vector3 scale = myTransform.localScale;
		// Inactive buttons shrink to 0.8 in x and y; z is unchanged.
		scale.x = scale.y = active ? 1 : 0.8f;

		Vector3 pos = initialPos;
		// The offset is taken from initialPos rather than the current position, so repeated calls
		// do not accumulate.
		pos.y -= (active ? 0 : height * 0.35f);

		myTransform.localScale = scale;
		myTransform.localPosition = pos;
	}

	public override void OnButtonDown()
	{
		if(!isStageActive)
		{
			return;
		}

		// Sinks deeper than the inactive offset; OnButtonUp restores initialPos.
		Vector3 pos = initialPos;
		pos.y -= height * 0.4f;

		myTransform.localPosition = pos;
	}

	public override void OnButtonUp()
	{
		if(!isStageActive)
		{
			return;
		}

		myTransform.localPosition = initialPos;
	}

	public override bool OnClick()
	{
		if(!isStageActive)
		{
			return false;
		}

        main.onStageButtonPressed(this);

		return true;
	}

	/// <summary>
	/// Picks a cell of a 2x2 texture atlas: x = (stars % 2) * 0.5 and y = (stars / 2) * 0.5, so 1
	/// star gives (0.5, 0) and 3 stars give (0.5, 0.5).
	/// </summary>
	protected void SetStars(int starsCount)
	{
		int texturesPerRow = 2;
		float offsetValueX = (starsCount % texturesPerRow)*0.5f;
		float offsetValueY = (starsCount / texturesPerRow) * 0.5f;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(offsetValueX, offsetValueY));
	} 
}
