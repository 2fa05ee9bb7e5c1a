using UnityEngine;

/// <summary>
/// What the garage leaves behind for the battle: the assembled car (player) with its model (car), its
/// blueprint and HP, and the quick game's scene number.
/// </summary>
public class AssembleCenter {
	public static GameObject player;
	public static GameObject car;
	public static BluePrint currentBluePrint;
	public static float currentCarHp;
	public static int quickSceneNum = 0;
}
