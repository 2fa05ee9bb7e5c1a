/// <summary>
/// An enemy car's make: its stage, attack, HP and the path of its model data.
/// </summary>
public class AiBluePrint {
	public int stage;
	public float attack;
	public float hp;
	public string path;

	public AiBluePrint(int stage, float attack, float hp, string path)
	{
		this.stage = stage;
		this.attack = attack;
		this.hp = hp;
		this.path = path;
	}
}
