/// <summary>
/// The three skills, trained from level 1 to 10 for coins; the levels are kept by PlayerInventory.
/// </summary>
public class SkillsController {

	private const int MaxLevel = 10;
	private const int PricePerLevel = 100;
	private static string[] keys = new string[]{"precission", "strength", "stillness"};

	/// <summary>
	/// Training a skill from level to level + 1.
	/// </summary>
	public class SkillBuyableItem {
		public string key;
		public int level;
		public int price;
	}

	static SkillsController instance_;

	public static SkillsController instance {
		get {
			if (instance_ == null)
				instance_ = new SkillsController();
			return instance_;
		}
	}

	public int LevelForKey(string key) {
		return PlayerInventory.instance.SkillLevel(key);
	}

	/// <summary>
	/// The next training for the skill, priced 100 per current level; null at the top level.
	/// </summary>
	public SkillBuyableItem nextBuyableItemForKey(string key) {
		int level = LevelForKey(key);
		if (level >= MaxLevel)
			return null;

		SkillBuyableItem item = new SkillBuyableItem();
		item.key = key;
		item.level = level;
		item.price = PricePerLevel * level;
		return item;
	}

	/// <summary>
	/// True when the coins pay for some skill's next level.
	/// </summary>
	public bool isAnyItemBuyable() {
		int coins = PlayerSettings.instance.Model.coins;
		foreach (string key in keys) {
			SkillBuyableItem item = nextBuyableItemForKey(key);
			if (item != null && item.price <= coins)
				return true;
		}
		return false;
	}
}
