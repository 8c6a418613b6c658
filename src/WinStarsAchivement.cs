/*
 * Progress is the career star total capped at requiredStars, refreshed after any match that raises
 * a level's stars. With 10 required, a total of 7 gives 7 and a total of 12 gives 10.
 */
using UnityEngine;
using ProtoBuf;
using ProtoModels;

public class WinStarsAchivement : AchivementBase {

	int requiredStars;

	public WinStarsAchivement(int requiredStars){
		this.requiredStars = requiredStars;
        this.description = "Win " + requiredStars + " stars";
 	}

	public  override int stepsRequired(){
		return requiredStars;
	}

	public override void ReportGameFinished (GameFinishedParams finishedParams)
	{
		if (finishedParams.curStars <= finishedParams.prevStars)
			return;

		model.numStepsCompleted= Mathf.Min(requiredStars, CarrerController.instance.TotalStars()) ;
		Save();
	}

}
