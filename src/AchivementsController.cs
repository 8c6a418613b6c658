/*
 * Keeps the list of achievements, their saved progress and their reporting to the social gaming
 * service. The first read of instance builds the controller, loads the progress file and pairs
 * each achievement with the saved record at the same index, adding blank records for new ones.
 * After a match, ReportGameFinished offers the result to each unfinished achievement and collects
 * those that just finished. SyncAchivementsWithServer then unlocks the finished ones when the
 * player is signed in, and saves the progress.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using ProtoModels;

public class AchivementsController  {

	private const string Filename = "achivements.bytes";

	public static AchivementsController instance_;
	private ProtoModels.AchivementsDAO model;

	/// <summary>
	/// Order matters: Init pairs the entry at index i with saved record i. New achievements must be
	/// appended at the end and existing ones never reordered or removed, or saved progress would
	/// attach to the wrong achievement.
	/// </summary>
	protected List<AchivementBase> achivements = new List<AchivementBase>();

	/// <summary>
	/// Built lazily on first read; Init runs right after construction, before the object is handed
	/// to any caller.
	/// </summary>
	public static AchivementsController instance{
		get{ if (instance_ == null) {
				instance_ = new AchivementsController();
				instance_.Init();
			}
			return instance_;
		}
	}

    protected void Init() {

		// When no file can be loaded, an empty model is written at once so the file exists on
		// later runs.
		if (!ProtoIO.LoadFromFile(Filename, out model)){
			model = new AchivementsDAO();
			model.achivements = new List<AchivementDAO>();
			Save();
		}

		// A loaded model may still carry no list; an empty one keeps the index loop below working.
		if ( model.achivements == null)
			model.achivements = new List<AchivementDAO>();

        CreateAchivements();

		for ( int i =0; i < achivements.Count; i++){
			AchivementBase achivementBase = achivements[i];
			AchivementDAO ach = null;

			// When there are fewer saved records than achievements, new records are appended. For
			// example, with 10 stored and 13 created, indexes 10 to 12 get fresh records. The
			// model grows here but is not saved until the next Save call.
			if (i >=  model.achivements.Count){
				ach = new AchivementDAO();
				model.achivements.Add(ach);
			} else  {
				ach = model.achivements[i];
			}
			achivementBase.Init(this, ach);
		}
	}
        
    protected void CreateAchivements(){

        // 0
        achivements.Add( new FinishGameAchivement("button1"){androidId = "YOUR_ACHIEVEMENT_ID_01", name= "First Steps", description = "Pass the first level"} );
        // 1
        achivements.Add( new ImproveScoreAchivement(2){androidId = "YOUR_ACHIEVEMENT_ID_02", name= "High Standards", description = "Improve level score to 2 stars"} );
        // 2
        achivements.Add( new ImproveScoreAchivement(3){androidId = "YOUR_ACHIEVEMENT_ID_03", name= "Perfectionist", description = "Improve level score to 3 stars"}  );

        // 3
        achivements.Add( new FinishGameAchivement("buttonTournament1"){androidId = "YOUR_ACHIEVEMENT_ID_04", name= "Woodland Island Conquerer", description = "Pass all Woodland Island stages"} );
        // 4
        achivements.Add( new FinishGameAchivement("dbuttonTournament1"){androidId = "YOUR_ACHIEVEMENT_ID_05", name= "Desert Island Conquerer", description = "Pass all Desert Island stages"}  );

        // 5
        achivements.Add( new WinStarsAchivement(5){androidId = "YOUR_ACHIEVEMENT_ID_10", name= "Archery Apprentice"}  );
        // 6
        achivements.Add( new WinStarsAchivement(10){androidId = "YOUR_ACHIEVEMENT_ID_11", name= "Archery Pro"}  );
        // 7
        achivements.Add( new WinStarsAchivement(20){androidId = "YOUR_ACHIEVEMENT_ID_12", name= "Archery Master"}  );
        // 8
        achivements.Add( new WinStarsAchivement(30){androidId = "YOUR_ACHIEVEMENT_ID_13", name= "Archery Wizzard"}  );
        // 9
        achivements.Add( new WinStarsInGameAchivement(2, "buttonTournament1"){androidId = "YOUR_ACHIEVEMENT_ID_06", name= "Woodland Silver Medalist", description = "Win silver medal in Woodland Tournament"}  );
        // A
        achivements.Add( new WinStarsInGameAchivement(3, "buttonTournament1"){androidId = "YOUR_ACHIEVEMENT_ID_07", name= "Woodland Champion", description = "Win gold medal in Woodland Tournament"} );
        // B
        achivements.Add( new WinStarsInGameAchivement(2, "dbuttonTournament1"){androidId = "YOUR_ACHIEVEMENT_ID_08", name= "Desert Silver Medalist", description = "Win silver medal in Desert Tournament"}  );
        // C
        achivements.Add( new WinStarsInGameAchivement(3, "dbuttonTournament1"){androidId = "YOUR_ACHIEVEMENT_ID_09", name= "Desert Champion", description = "Win gold medal in Desert Tournament"}  );
    }

    /// <summary>
    /// Writes the whole model to the file. A null model is first replaced by an empty one, so there
    /// is always something to write.
    /// </summary>
    public void Save(){
		if (model == null ){
			model = new AchivementsDAO();
			model.achivements = new List<AchivementDAO>();
		}

		ProtoIO.SaveToFile(Filename, model);
	}

	public List<AchivementBase> ReportGameFinished(MatchController.MatchParameters initParameters, int prevStars, int curStars){
		GameFinishedParams finishedParams = new GameFinishedParams();
		finishedParams.initParameters = initParameters;
		finishedParams.prevStars = prevStars;
		finishedParams.curStars = curStars;

        List<AchivementBase> finishedAchivements = new List<AchivementBase>();

		// Already finished achievements are skipped, so the returned list holds only those
		// completed by this very match.
		foreach (AchivementBase achivement in achivements){
			if (achivement.isFinished()) continue;

			achivement.ReportGameFinished(finishedParams);
			if (achivement.isFinished())
                finishedAchivements.Add(achivement);
		}

		// Sync runs after every reported match, and when signed in it also saves the progress.
		SyncAchivementsWithServer();

        return finishedAchivements;
	}

	/// <summary>
	/// Syncs the achivements with google play server.
	/// </summary>
	public void SyncAchivementsWithServer(){
		Debug.Log("SyncAchivementsWithServer");

		if ( ! GGSocialGaming.instance.isSignedIn()  )
			return;
        Debug.Log("SyncAchivementsWithServer - SignedIn");



		// Only report those achivements, which was actually granted.

		foreach (var ach in achivements)
		{
			// Achievements with nothing to report are skipped. Of the rest, only finished ones are
			// unlocked and have their steps reported, so partial progress is not sent from here.
			int stepsToReport = ach.stepsToReport();

			if (stepsToReport <= 0 )
				continue;

            if (ach.isFinished()){
                Debug.Log("Unlock achivement " + ach.androidId );
            	GGSocialGaming.instance.unlockAchievement(ach.androidId);
               ach.reportSteps(stepsToReport);
            }
		}

		// Reached only when signed in; when signed out the method returns before this line and
		// nothing is saved here.
		Save();
	}


}
