// A stand-in for the analytics bridge of the platform SDK, which is not to be had here: each event is only
// logged with its values through Debug.Log, and nothing is sent anywhere.
using UnityEngine;

public class Platform
{
	public static void Flurry_LevelTotalPlay(int level)
	{
		Debug.Log("Flurry_LevelTotalPlay level " + level);
	}

	public static void Flurry_carComp_inter(PlayerItemData data)
	{
		Debug.Log("Flurry_carComp_inter type " + data.typeId + " id " + data.id);
	}

	public static void Flurry_Quick_Game_Inter(int stage)
	{
		Debug.Log("Flurry_Quick_Game_Inter stage " + stage);
	}
}
