using System.Collections.Generic;

/// <summary>
/// The player's parts, a list for each kind, filled by the garage.
/// </summary>
public class PlayerItemManager {
	private Dictionary<int, List<PlayerItemData>> dataLists = new Dictionary<int, List<PlayerItemData>>();

	public List<PlayerItemData> getDataListByType(int kind)
	{
		if(!dataLists.ContainsKey(kind))
		{
			dataLists[kind] = new List<PlayerItemData>();
		}
		return dataLists[kind];
	}
}
