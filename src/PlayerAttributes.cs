/*
 * Holds the player's movement flags; it has no behaviour itself.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAttributes : MonoBehaviour
{
	public bool jumping = true;
	public bool superJump;
	public bool doubleJump;
	public bool crouching;
	public bool sprinting;
}
