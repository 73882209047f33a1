// Stand-in for NGUI's inventory example classes: only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse
	}

	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary
	}

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	int mBaseItemID;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null)
			{
				mBaseItem = InvDatabase.FindByID(mBaseItemID);
			}
			return mBaseItem;
		}
	}

	public string name
	{
		get { return baseItem != null ? quality + " " + baseItem.name : null; }
	}
}

public class InvDatabase : MonoBehaviour
{
	// The enabled databases.
	public static readonly List<InvDatabase> list = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	public static InvBaseItem FindByID(int id)
	{
		InvDatabase db = list.Find(d => d.databaseID == (id >> 16));
		return db != null ? db.items.Find(item => item.id16 == (id & 0xFFFF)) : null;
	}
}

public class InvEquipment : MonoBehaviour
{
	// Indexed by slot; None's entry stays empty.
	InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];

	public InvGameItem Equip(InvGameItem item)
	{
		if (item != null && item.baseItem != null)
		{
			return Replace(item.baseItem.slot, item);
		}
		return item;
	}

	// An item that does not fit the slot is handed back and nothing changes.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem != null && item.baseItem.slot != slot))
		{
			return item;
		}

		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		return mItems[(int)slot];
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	// The item held on the cursor, shared by every slot.
	public static InvGameItem draggedItem;

	public UILabel label;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	// Protected rather than private so the engine finds these messages on the derived slots.
	protected void Update()
	{
		if (label != null)
		{
			InvGameItem item = observedItem;
			label.text = item != null ? item.name : "";
		}
	}

	protected void OnClick()
	{
		draggedItem = Replace(draggedItem);
	}
}
