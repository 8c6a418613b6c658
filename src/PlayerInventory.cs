using ProtoModels;

/// <summary>
/// What the player owns: the trained skill levels, saved in inventory.bytes.
/// </summary>
public class PlayerInventory {

	/// <summary>
	/// The opponent's difficulty.
	/// </summary>
	public enum Item {
		EasyModeItem,
		MediumModeItem,
		HardModeItem
	}

	private const string Filename = "inventory.bytes";

	public static PlayerInventory instance_;
	private InventoryDAO model;

	public static PlayerInventory instance {
		get {
			if (instance_ == null) {
				instance_ = new PlayerInventory();
				instance_.Init();
			}
			return instance_;
		}
	}

	void Init() {
		if (!ProtoIO.LoadFromFile(Filename, out model))
			model = new InventoryDAO();
	}

	/// <summary>
	/// Skills start at level 1.
	/// </summary>
	internal int SkillLevel(string key) {
		int level;
		if (model.skillLevels.TryGetValue(key, out level))
			return level;
		return 1;
	}

	/// <summary>
	/// Raises the item's skill one level. The caller takes the coins.
	/// </summary>
	public void buySkill(SkillsController.SkillBuyableItem item) {
		model.skillLevels[item.key] = SkillLevel(item.key) + 1;
		ProtoIO.SaveToFile(Filename, model);
	}
}
