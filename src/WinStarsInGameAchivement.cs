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
		// Both the level name and the exact star count must match. For example, requiredStars 1
		// ignores a 2-star finish.
		if (buttonName != finishedParams.initParameters.buttonName )
			return;

		if (requiredStars != finishedParams.curStars )
			return;

		model.numStepsCompleted = 1;
		Save();
	}

}
