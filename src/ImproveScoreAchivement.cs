/*
 * Completes when an already passed level is replayed and its stars rise to exactly requiredScore.
 * With requiredScore 2, going from 1 to 2 counts, but 1 to 3 or 0 to 2 does not.
 */
using UnityEngine;
using ProtoBuf;
using ProtoModels;

public class ImproveScoreAchivement : AchivementBase {

	int requiredScore;

	public ImproveScoreAchivement(int requiredScore){
		this.requiredScore = requiredScore;
	}

	public override void ReportGameFinished (GameFinishedParams finishedParams)
	{
		if (finishedParams.curStars <= finishedParams.prevStars)
			return;

		if (finishedParams.prevStars == 0)
			return;
        
        if (finishedParams.curStars != requiredScore)
			return;

		model.numStepsCompleted =  1;
		Save();
	}

}
