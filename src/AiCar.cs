using UnityEngine;

/// <summary>
/// An enemy car: its blueprint and its GameObject, made at the given place.
/// </summary>
public class AiCar {
	public AiBluePrint bluePrint;
	public GameObject car;

	public AiCar(AiBluePrint bluePrint, Vector3 position, Vector3 euler, string name, bool inWave)
	{
		this.bluePrint = bluePrint;
		car = new GameObject(name);
		car.transform.position = position;
		car.transform.eulerAngles = euler;
	}
}
