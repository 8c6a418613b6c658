using ProtoModels;

/// <summary>
/// One achievement: its saved record, the steps it needs, and how many were sent to the server.
/// </summary>
public abstract class AchivementBase {

	public string androidId;
	public string name;
	public string description;

	protected AchivementDAO model;
	private AchivementsController controller;

	public void Init(AchivementsController controller, AchivementDAO model) {
		this.controller = controller;
		this.model = model;
	}

	public abstract void ReportGameFinished(GameFinishedParams finishedParams);

	public virtual int stepsRequired() {
		return 1;
	}

	public bool isFinished() {
		return model.numStepsCompleted >= stepsRequired();
	}

	public int stepsToReport() {
		return model.numStepsCompleted - model.numStepsReported;
	}

	public void reportSteps(int steps) {
		model.numStepsReported += steps;
		Save();
	}

	/// <summary>
	/// The controller owns the file that holds every achievement's record.
	/// </summary>
	protected void Save() {
		controller.Save();
	}
}

/// <summary>
/// What a finished match tells the achievements: its parameters and the stage's stars before and now.
/// </summary>
public class GameFinishedParams {
	public MatchController.MatchParameters initParameters;
	public int prevStars;
	public int curStars;
}
