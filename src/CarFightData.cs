using UnityEngine;

/// <summary>
/// A car's fighting values: its layer, total HP and HP.
/// </summary>
public class CarFightData : MonoBehaviour {
	public int layer;
	public float totalHp;
	public float hp;

	public void setLayer(int layer)
	{
		this.layer = layer;
	}

	public void setTotalHp(float totalHp)
	{
		this.totalHp = totalHp;
	}

	public void setHp(float hp)
	{
		this.hp = hp;
	}
}
