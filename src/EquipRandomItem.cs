using UnityEngine;

/// <summary>
/// Attaching this script to any object and hooking its OnClick() function to a button
/// will result in a random item being created and added to the specified InvEquipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database is used.
		var items = InvDatabase.list[0].items;
		// Returning early on an empty list keeps Random.Range(0, 0) from producing index 0 on
		// nothing.
		if (items.Count == 0) return;
		const int maxQuality = 12;

		int itemIndex = Random.Range(0, items.Count);
		InvBaseItem bi = items[itemIndex];
		// The list index doubles as the item ID, which only matches a real ID within this first
		// database.
		InvGameItem item = new InvGameItem(itemIndex, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
