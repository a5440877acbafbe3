/*
 * Acts as a hit zone that passes damage to a parent object and marks the hit as a headshot when it
 * would kill. The parent's component is looked up by the scriptName string, and its members are
 * read and written by reflection through GetMemberValue and SetMemberValue. That component
 * therefore needs public hitPoints, headshotted, creditReward and headShotForce fields or
 * properties.
 */
using UnityEngine;
using System.Reflection;

[System.Serializable]
public class Headshot : MonoBehaviour {
	public GameObject player;
	public GameObject parent;
	public Transform explosion;
	public int reward;
	public string scriptName;
	private bool beenHeadshotKilled = false;
	
	public virtual void  Start (){
		if(GameObject.Find("Player"))
			player = GameObject.Find("Player");
		
	}
	public virtual void  SendDamage ( float damage  ){
		if (parent.GetComponent(scriptName))
		{
			// A hit is lethal only when hitPoints is strictly below damage. beenHeadshotKilled
			// makes the bonus apply once per hit zone.
			if(System.Convert.ToSingle(GetMemberValue(parent.GetComponent(scriptName), "hitPoints")) < damage && beenHeadshotKilled == false)
			{
				beenHeadshotKilled = true;
				Instantiate(explosion, this.transform.position, this.transform.rotation);
				SetMemberValue(parent.GetComponent(scriptName), "headshotted", true);
				// creditReward is read as a double and reward is added. SetMemberValue then
				// converts the sum back to the member's own type.
				SetMemberValue(parent.GetComponent(scriptName), "creditReward", System.Convert.ToDouble(GetMemberValue(parent.GetComponent(scriptName), "creditReward")) + reward);
				if(player)
					((AchievementStats)player.GetComponent("AchievementStats")).addScore("Headshots");
			}
			// The damage is forwarded whether or not the hit was a headshot kill.
			parent.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual void  headShotForce ( float force  ){
		if (parent.GetComponent(scriptName))
			SetMemberValue(parent.GetComponent(scriptName), "headShotForce", force);
	}
	
	private static object GetMemberValue(object target, string memberName){
		System.Type type = target.GetType();
		// Only public instance members are searched, fields before properties. If neither exists,
		// property is null and reading it throws.
		FieldInfo field = type.GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
		if(field != null)
			return field.GetValue(target);
		PropertyInfo property = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
		return property.GetValue(target, null);
	}
	
	private static void SetMemberValue(object target, string memberName, object value){
		System.Type type = target.GetType();
		FieldInfo field = type.GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
		if(field != null)
		{
			// ChangeType converts the value to the member's type, for example a double into an int
			// field. It throws if no conversion exists.
			field.SetValue(target, System.Convert.ChangeType(value, field.FieldType));
			return;
		}
		PropertyInfo property = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
		property.SetValue(target, System.Convert.ChangeType(value, property.PropertyType), null);
	}
}
