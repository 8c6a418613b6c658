/*
 * Completes in a single step when the level whose button name matches buttonName is finished with
 * more than zero stars, and then saves through the base class.
 */
using UnityEngine;
using ProtoBuf;
using ProtoModels;

public class FinishGameAchivement : AchivementBase {

	string buttonName;

	public FinishGameAchivement(string buttonName){
		this.buttonName = buttonName;
	}

	public override void ReportGameFinished (GameFinishedParams finishedParams)
	{
        Debug.Log ("Finish game achivement " + buttonName  + " " + finishedParams.initParameters.buttonName + " cur stars " +  finishedParams.curStars );

		if (buttonName != finishedParams.initParameters.buttonName )
            return;

		if (finishedParams.curStars == 0 )
			return;
        
        Debug.Log("Completed");

		model.numStepsCompleted = 1;
		Save();
	}

}
