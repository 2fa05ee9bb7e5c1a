/// <summary>
/// One of the player's parts: its type and its ID.
/// </summary>
public class PlayerItemData {
	public int typeId;
	public int id;

	public PlayerItemData(int typeId, int id)
	{
		this.typeId = typeId;
		this.id = id;
	}
}
