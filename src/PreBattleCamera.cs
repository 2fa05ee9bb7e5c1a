using UnityEngine;

/// <summary>
/// The intro camera before the battle.
/// </summary>
public class PreBattleCamera : MonoBehaviour {
}
