/*
 * At start, resolves each listed ID through InvDatabase and equips a new item for each one found,
 * with random quality and level, on an InvEquipment that is reused or added here. Unresolved IDs
 * only log a warning. The component then removes itself.
 */
using UnityEngine;

/// <summary>
/// At start, this script will create an InvGameItem for each item ID listed.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();
			const int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id16 = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id16);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id16, bi);
					// The integer Random.Range excludes its upper bound, so quality casts from 0
					// to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id16);
			}
		}
		Destroy(this);
	}
}
