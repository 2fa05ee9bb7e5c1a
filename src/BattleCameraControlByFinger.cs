using UnityEngine;

/// <summary>
/// The battle camera, moved by the player's finger.
/// </summary>
public class BattleCameraControlByFinger : MonoBehaviour {
}
