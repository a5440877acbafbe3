/*
 * Runs a shop station named "Augmentor". Update toggles the shop window with the Interact button
 * while the player is within 3 units and the station is within 45° of the camera's view; leaving
 * that zone closes it. OnGUI draws a use prompt, a waypoint marker beyond 5 units, a hover info
 * box and, while open, the shop, which locks mouse look and shooting. shopWindow sells one-time
 * upgrades and refills, paid from the player's playerCredits.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeMachine : MonoBehaviour {
	public GameObject player;
	public GameObject playerWeapons;
	public GameObject gameManager;
	public GUISkin Skin;
	private string shopName = "Augmentor";
	public string Info;
	public GameObject empty;
	public GameObject[] upgrades;
	public GameObject[] refills;
	private float CostMulitply = 1;
	public int iconWidthHeight = 45;
	public int spacing = 4;
	public Texture wayPoint;
	public AudioClip clickSound;
	private bool doHightlighWindow;
	public bool doWindow;
	private bool lockedPlayer;
	public Vector2 offSet = new Vector2(100,100);
	
	
	
	public virtual void  Start (){
		player = GameObject.FindWithTag("Player");
		playerWeapons = GameObject.FindWithTag("playerWeapons");
	}
	public virtual void  Update (){
		if(player == null || Camera.main == null){ return; }
		// The angle is between the camera-to-station direction and the camera's forward, so under
		// 45° means the station is roughly in front.
		if (Vector3.Distance(transform.position, player.transform.position) < 3 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45)
		{
			if(Input.GetButtonDown("Interact")){
				// A dead player can neither open nor close the shop.
				if(((Player)player.GetComponent("Player")).dead == false)
				{
					audio.PlayOneShot(clickSound);
					doWindow = !doWindow;
				}
			}
		}
		else
		{
			doWindow = false;
		}
		// offSet.x is the horizontal step between icons. It drops to 0 when closed, and shopWindow
		// sets it back to 60 on every draw.
		if(doWindow == false)offSet.x = 0;
	}
	public virtual void  OnMouseOver (){
		doHightlighWindow = true;
	}
	public virtual void  OnMouseExit (){
		doHightlighWindow = false;
	}
	public virtual void  OnGUI (){
		GUI.skin = Skin;
		if(player == null || Camera.main == null){ return; }
		Camera mCam = Camera.main;
		Vector3 screenPos = mCam.WorldToScreenPoint(transform.position);
		
		if (Vector3.Distance(transform.position, player.transform.position) < 3 && Time.timeScale > 0 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45)
		{
			GUI.Label(new Rect(Screen.width / 2 - 35, Screen.height / 2 + 70, 70, 20), "[E] Use", new GUIStyle("LabelCenter"));
		}
		// The waypoint shows only beyond 5 units and within 90° of forward, so the station lies in
		// front of the camera.
		if (Time.timeScale > 0 && Vector3.Distance(transform.position, player.transform.position) > 5 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 90)
		{
			GUI.color = Color.cyan;
			// GUI y counts from the top while screen points count from the bottom, hence
			// Screen.height - y. The 32-pixel icon is centred horizontally above the point.
			GUI.DrawTexture(new Rect(screenPos.x - 16, Screen.height - screenPos.y - 32, 32, 32), wayPoint);
			GUI.Label(new Rect(screenPos.x - 4, Screen.height - screenPos.y - 27, 32, 32), string.Empty);
		}
		GUI.color = Color.white;
		if(doHightlighWindow && Time.timeScale > 0){
			GUI.Window (3, new Rect (Screen.width / 2 - 100, 50,200,50), DoHightlighWindow, shopName, new GUIStyle("Window"));
		}
		if(doWindow){
			// While open, mouse look and shooting are switched off every frame; the else branch
			// turns them back on once it has closed, so another machine's open window keeps them off.
			GUI.Window (5, new Rect (Screen.width / 2 - 300, Screen.height / 2 - 200,600,400), shopWindow, shopName, new GUIStyle("UpgradeWindow"));
			((Behaviour)Camera.main.GetComponent("MouseLook")).enabled = false;
			((Behaviour)player.GetComponent("MouseLook")).enabled = false;
			((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).allowShoot = false;
			// When a game manager is set, its Menu's MerchantWindow flag follows the open state.
			if(gameManager)((Menu)gameManager.GetComponent("Menu")).MerchantWindow = true;
			lockedPlayer = true;
		}
		else if(lockedPlayer)
		{
			((Behaviour)Camera.main.GetComponent("MouseLook")).enabled = true;
			((Behaviour)player.GetComponent("MouseLook")).enabled = true;
			((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).allowShoot = true;
			if(gameManager)((Menu)gameManager.GetComponent("Menu")).MerchantWindow = false;
			lockedPlayer = false;
		}
	}
	public virtual void  DoHightlighWindow ( int windowID  ){
			GUI.color = Color.white;
			GUI.Label (new Rect (25, 20,175, 100), Info);
	}
	public virtual void  shopWindow ( int windowID  ){
		InventorySystem playerInventory = (InventorySystem)player.GetComponent("InventorySystem");
			((InventorySystem)player.GetComponent("InventorySystem")).ableSell = true;
			offSet.x = 60;
		
			for(int i = 0; i < upgrades.Length; i++){
				// Cost is the item value times CostMulitply, rounded.
				float upCost = Mathf.Round(((Item)upgrades[i].GetComponent("Item")).value * CostMulitply);
				// Grey tinting only signals the state. The button repeats the same checks: slot
				// count, a non-zero size and affordability.
				if(playerInventory.numberOfItems >= playerInventory.inventorySizeX || playerInventory.inventorySizeX == 0 || upCost > playerInventory.playerCredits)
					GUI.color = Color.grey;
				else
					GUI.color = Color.white;
				// For whole numbers, credits > upCost - 1 means credits ≥ cost, so 1000 credits
				// buys a 1000c item. The item's class must also be "Upgrades".
				if (GUI.Button(new Rect (spacing + offSet.x * i, offSet.y, iconWidthHeight, iconWidthHeight), new GUIContent("", ((Item)upgrades[i].GetComponent("Item")).InventoryIcon, ((Item)upgrades[i].GetComponent("Item")).ItemDescription.ToString()))&& playerInventory.playerCredits > upCost-1 && playerInventory.numberOfItems < playerInventory.inventorySizeX && playerInventory.inventorySizeX > 0 && ((Item)upgrades[i].GetComponent("Item")).ItemClass.ToString() == "Upgrades")
				{		
					// return ends the whole window draw for this frame, skipping the later buttons
					// and labels.
					if(((Item)upgrades[i].GetComponent("Item")).empty){return;}
					((Item)upgrades[i].GetComponent("Item")).AddItem();
					// The slot now holds the shared empty object, so the same upgrade can't be
					// bought twice.
					upgrades[i] = empty;
					playerInventory.playerCredits -= upCost;
					audio.PlayOneShot(clickSound);
				}
				// The price sits 50 pixels below the icon, and free items show none.
				if (upCost > 0){GUI.Label (new Rect (spacing + offSet.x * i, offSet.y + 50, 60, 25), upCost + "c");}
			}
		
			for(int t = 0; t < refills.Length; t++){
				// Refill prices are reset on every draw. Ammo takes the equipped gun's ammoPrice
				// and grenades cost a flat 750.
				if(((Item)refills[t].GetComponent("Item")).ItemName == "Ammo"){
					((Item)refills[t].GetComponent("Item")).value = (int)((Guns)((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).gunEquipped.GetComponent("Guns")).ammoPrice;
				}
				if(((Item)refills[t].GetComponent("Item")).ItemName == "Grenades"){
					((Item)refills[t].GetComponent("Item")).value = 750;
				}
				float refCost = Mathf.Round(((Item)refills[t].GetComponent("Item")).value * CostMulitply);
				if( refCost - 1 > playerInventory.playerCredits)
					GUI.color = Color.grey;
				else
					GUI.color = Color.white;
					
					
				if (GUI.Button(new Rect (spacing + offSet.x * t, offSet.y + 109, iconWidthHeight, iconWidthHeight), new GUIContent("", ((Item)refills[t].GetComponent("Item")).InventoryIcon, ((Item)refills[t].GetComponent("Item")).ItemDescription.ToString())) && playerInventory.playerCredits > refCost - 1)
				{
					// A refill charges only when the stock isn't already full, so clicking with
					// full ammo costs nothing. The match uses ItemClass, while pricing uses
					// ItemName.
					if(((Item)refills[t].GetComponent("Item")).ItemClass.ToString() == "Ammo" && ((Guns)((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).gunEquipped.GetComponent("Guns")).ammo != ((Guns)((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).gunEquipped.GetComponent("Guns")).maxAmmo)
					{
						((Guns)((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).gunEquipped.GetComponent("Guns")).ammo = ((Guns)((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).gunEquipped.GetComponent("Guns")).maxAmmo;
						playerInventory.playerCredits -= refCost;
						audio.PlayOneShot(clickSound);
					}
					// Grenade stock lives in PlayerSpecials on the playerWeapons object rather
					// than on the gun.
					if(((Item)refills[t].GetComponent("Item")).ItemClass.ToString() == "Grenades" && ((PlayerSpecials)playerWeapons.GetComponent("PlayerSpecials")).grenades != ((PlayerSpecials)playerWeapons.GetComponent("PlayerSpecials")).maxGrenades)
					{
						((PlayerSpecials)playerWeapons.GetComponent("PlayerSpecials")).grenades = ((PlayerSpecials)playerWeapons.GetComponent("PlayerSpecials")).maxGrenades;
						playerInventory.playerCredits -= refCost;
						audio.PlayOneShot(clickSound);
					}
				}
				if (refCost > 0){GUI.Label (new Rect (spacing + offSet.x * t, offSet.y + 159, 60, 25), refCost + "c");}
			}
			GUI.color = Color.white;
		// The window also closes by itself if the player was hit within the last second.
		if(GUI.Button(new Rect(4, 355, 591, 30), "Close", new GUIStyle("MenuButton")) || Time.time - ((Player)player.GetComponent("Player")).lastHit < 1)
		{
			audio.PlayOneShot(clickSound);
			doWindow = false;
		}
		
		// GUI.tooltip holds the description from the hovered button's GUIContent.
		GUI.Label (new Rect (200, 270,200, 70), GUI.tooltip);
		GUI.Label (new Rect (25, 280,200, 70), "Credits: " + playerInventory.playerCredits.ToString() + "c");
		GUI.Label (new Rect (25, 300,200, 70), "Upgrade Limit: " + playerInventory.inventorySizeX.ToString());
	}
}
