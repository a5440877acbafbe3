using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Item : MonoBehaviour
{
	public GUISkin Skin;
	
	public ItemsClass ItemClass;
	
	public Texture2D InventoryIcon;
	public string ItemName;
	public string ItemDescription;
	
	public int value;
	public bool empty= false;

	/// <summary>
	/// A click adds the item to the tagged player's InventorySystem only when the player is within
	/// 4 world units, then destroys this object.
	/// </summary>
	public virtual void OnMouseDown()
	{
		GameObject player = GameObject.FindWithTag("Player");

		if(Vector3.Distance(transform.position, player.transform.position) <= 4)
		{
			Component invSys = player.GetComponent("InventorySystem");

			// AddItem is looked up and called by name at runtime, with the item class passed as
			// its enum name string.
			UnityRuntimeServices.Invoke(invSys, "AddItem", new object[]{InventoryIcon, ItemName, ItemClass.ToString(), ItemDescription, value}, typeof(MonoBehaviour));

			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Sends the same five values as a click, with no distance check, and leaves this object in
	/// place.
	/// </summary>
	public virtual void AddItem()
	{
		GameObject player = GameObject.FindWithTag("Player");
		Component invSys = player.GetComponent("InventorySystem");
		
		UnityRuntimeServices.Invoke(invSys, "AddItem", new object[]{InventoryIcon, ItemName, ItemClass.ToString(), ItemDescription, value}, typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
	}
}
