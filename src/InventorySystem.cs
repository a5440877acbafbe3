using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's credits and upgrade slots. Bought upgrades are kept as InventoryItems; the shop
/// sells only while numberOfItems is below inventorySizeX.
/// </summary>
[Serializable]
public class InventorySystem : MonoBehaviour
{
	public float playerCredits;
	// Upgrade slots; AchievementStats adds one at level 2.
	public int inventorySizeX;
	public int numberOfItems;
	// Set by the shop window while it is open.
	public bool ableSell;
	public List<InventoryItem> items = new List<InventoryItem>();

	/// <summary>
	/// Item calls this by name when it is picked up or bought.
	/// </summary>
	public virtual void AddItem(Texture2D icon, string name, string itemClass, string description, int value)
	{
		InventoryItem item = new InventoryItem();
		item.texRepresentation = icon;
		item.ItemName = name;
		item.ItemClass = itemClass;
		item.ItemDescription = description;
		item.Value = value;
		items.Add(item);
		numberOfItems = items.Count;
	}
}
