using UnityEngine;

/// <summary>
/// The game's shared data: the battle's screen, level and trophies, the player's parts, and the data tables
/// read from Resources/data (comma-separated, a row a line).
/// </summary>
public class MyGameData {
	public static int currentChallengeLevel = 0;
	public static MyScreen currentScreen = MyScreen.challenge;
	public static int cup = 0;
	public static int stage = 0;
	public static bool isGoodPhone = true;
	public static PlayerItemManager playerItemManager = new PlayerItemManager();

	// A row a challenge level: column 2 the enemies' HP, column 3 their attack.
	public static string[][] totalLevelData = loadTable("data/levelData");
	// A row a stage: column 7 the body's HP.
	public static string[][] totalBodyItemData = loadTable("data/bodyItemData");
	// A row a part type: its type ID, then its kind.
	private static string[][] totalTypeData = loadTable("data/typeData");

	private static string[][] loadTable(string path)
	{
		TextAsset table = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		string[] lines = table.text.Trim().Split('\n');
		string[][] rows = new string[lines.Length][];
		for(int i=0; i<lines.Length; i++)
		{
			rows[i] = lines[i].Trim().Split(',');
		}
		return rows;
	}

	public static string getKindByTyoeId(int typeId)
	{
		foreach(string[] row in totalTypeData)
		{
			if(row[0] == typeId.ToString())
			{
				return row[1];
			}
		}
		return null;
	}

	/// <summary>
	/// Sets stage from cup with the bands of BattleControlCenter.setEnemyStageByCups, without its random step.
	/// </summary>
	public static void setStageByCups()
	{
		if(cup < 300)
		{
			stage = cup/60;
		}
		else if(cup < 900)
		{
			stage = 5 + (cup-300)/120;
		}
		else
		{
			stage = 10 + (cup-900)/120;
			if(stage > 14)
			{
				stage = 14;
			}
		}
	}
}
