using UnityEngine;

/// <summary>
/// Drives the player's car.
/// </summary>
public class MyCarControler : MonoBehaviour {
}
