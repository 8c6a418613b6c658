using System.Collections.Generic;
using ProtoModels;

/// <summary>
/// The career: the player's flag and the best stars of each stage played, saved in carrer.bytes.
/// </summary>
public class CarrerController {

	private const string Filename = "carrer.bytes";

	public static CarrerController instance_;
	private CarrerDAO model;
	private bool initialized;

	public static CarrerController instance {
		get {
			if (instance_ == null) {
				instance_ = new CarrerController();
				instance_.Init();
			}
			return instance_;
		}
	}

	void Init() {
		// Without a file there is no career yet; an empty one answers until CreateNewCarrer.
		initialized = ProtoIO.LoadFromFile(Filename, out model);
		if (!initialized)
			model = new CarrerDAO();
	}

	public bool isInitialized() {
		return initialized;
	}

	public void CreateNewCarrer(int flag) {
		model = new CarrerDAO();
		model.flag = flag;
		initialized = true;
		Save();
	}

	public int Flag() {
		return model.flag;
	}

	public void SetFlag(int flag) {
		model.flag = flag;
		Save();
	}

	/// <summary>
	/// The stage's saved record, or null if it was never played.
	/// </summary>
	public CarrerStageDAO passedStage(string buttonName) {
		return model.stages.Find(delegate(CarrerStageDAO stage) {
			return stage.name == buttonName;
		});
	}

	public bool isStagePassed(string buttonName) {
		CarrerStageDAO stage = passedStage(buttonName);
		return stage != null && stage.stars > 0;
	}

	public int TotalStars() {
		int stars = 0;
		foreach (CarrerStageDAO stage in model.stages)
			stars += stage.stars;
		return stars;
	}

	/// <summary>
	/// Records a stage result; only a better result changes the stars.
	/// </summary>
	public void PassStage(string buttonName, int stars) {
		CarrerStageDAO stage = passedStage(buttonName);
		if (stage == null) {
			stage = new CarrerStageDAO();
			stage.name = buttonName;
			model.stages.Add(stage);
		}
		if (stars > stage.stars)
			stage.stars = stars;
		Save();
	}

	void Save() {
		ProtoIO.SaveToFile(Filename, model);
	}
}
