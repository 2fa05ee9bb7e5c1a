/// <summary>
/// A car body: how many weapon holes it has.
/// </summary>
public class CarBodyInfo {
	private int holeNum;

	public CarBodyInfo(int holeNum)
	{
		this.holeNum = holeNum;
	}

	public int getHoleNum()
	{
		return holeNum;
	}
}
