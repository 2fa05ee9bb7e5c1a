using UnityEngine;
using System.Collections;

/// <summary>
/// The HP bars on "UI Root": init takes the fight data of the player and of each enemy on the field.
/// </summary>
public class car_hp : MonoBehaviour {
	public ArrayList carDatas = new ArrayList();

	public void init()
	{
		carDatas.Clear();
		carDatas.Add(BattleControlCenter.player.GetComponent<CarFightData>());
		foreach(GameObject car in BattleControlCenter.ai_gameObjects)
		{
			carDatas.Add(car.GetComponent<CarFightData>());
		}
	}
}
