using UnityEngine;

/// <summary>
/// Keeps a car's shadow under it.
/// </summary>
public class MyShadowControl : MonoBehaviour {
}
