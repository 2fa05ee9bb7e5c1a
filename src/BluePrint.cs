/// <summary>
/// An assembled car: its body and, for each weapon hole, the part's type ID (-1 for an empty hole) and its
/// index in the player's list of that kind.
/// </summary>
public class BluePrint {
	private CarBodyInfo carBodyInfo;
	private int[] weaponTypeIDs;
	private int[] itemIDs;

	public BluePrint(CarBodyInfo carBodyInfo, int[] weaponTypeIDs, int[] itemIDs)
	{
		this.carBodyInfo = carBodyInfo;
		this.weaponTypeIDs = weaponTypeIDs;
		this.itemIDs = itemIDs;
	}

	public CarBodyInfo getCarBodyInfo()
	{
		return carBodyInfo;
	}

	public int getWeaponTypeID(int hole)
	{
		return weaponTypeIDs[hole];
	}

	public int getItemID(int hole)
	{
		return itemIDs[hole];
	}
}
