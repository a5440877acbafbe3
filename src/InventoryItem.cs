//class InventoryItem
using System;
using UnityEngine;

/// <summary>
/// Marked serializable so Unity can save these fields and show them in the inspector.
/// </summary>
[System.Serializable]
public class InventoryItem
{
	public Texture2D texRepresentation;
	public string ItemName;
	public string ItemClass;
	public string ItemDescription;
	public int    Value;
}
