using UnityEngine;

/// <summary>
/// Example script showing how to generate an inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			
			if (eq == null)
				eq = gameObject.AddComponent<InvEquipment>();

			int count = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int rnd = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(rnd);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(rnd, baseItem);
					// The integer Random.Range excludes its maximum, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, count);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + rnd);
			}
		}

		// This script is no longer needed
		Destroy(this);
	}
}

/// <summary>
/// Equip a random item -- useful for quick testing.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick()
	{
		if (equipment == null) return;
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int count = 12;

		// Pick a random item from the first database
		int itemIndex = Random.Range(0, items.Count);
		InvBaseItem item = items[itemIndex];

		// Create this item in the world so that it can be picked up later
		InvGameItem newItem = new InvGameItem(itemIndex, item);

		// Random quality
		newItem.quality = (InvGameItem.Quality)Random.Range(0, count);
		newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		// Add this item to the equipment
		equipment.Equip(newItem);
	}
}

/// <summary>
/// Item slot that handles items of a specific type.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Get the item currently stored in the source inventory.
	/// </summary>

	protected override InvGameItem observedItem
	{
		// With no equipment assigned, the slot shows no item.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// Replace the item stored in the inventory.
	/// </summary>

	protected override InvGameItem Replace(InvGameItem item)
	{
		// With no equipment assigned, the item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
