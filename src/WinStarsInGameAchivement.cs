using UnityEngine;
using ProtoBuf;
using ProtoModels;

public class WinStarsInGameAchivement : AchivementBase {

	int requiredStars;
	string buttonName;

	public WinStarsInGameAchivement(int requiredStars, string buttonName){
		this.requiredStars = requiredStars;
		this.buttonName = buttonName;
	}


	public override void ReportGameFinished (GameFinishedParams finishedParams)
	{
		// The level name must match and the stars reach requiredStars. For example, requiredStars 2
		// also counts a 3-star finish.
		if (buttonName != finishedParams.initParameters.buttonName )
			return;

		if (finishedParams.curStars < requiredStars )
			return;

		model.numStepsCompleted = 1;
		Save();
	}

}
