using UnityEngine;
using System.Collections;

/// <summary>
/// The shared shadow: the light it is cast from and the layers that cast and receive it. Drawing it is the
/// renderer's work.
/// </summary>
public class CharacterShadowtest_TalvoTor : MonoBehaviour {
	public static ArrayList shadowList;
	public static ArrayList LightList;

	public Transform lightTrans;
	public int shadowCasterLayer;
	public int shadowReceiverLayer;
}
