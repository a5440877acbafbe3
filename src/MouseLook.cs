/*
 * Turns this object with the mouse. Yaw builds up in rotationX and pitch in rotationY, with pitch
 * inverted when toggleMouseInvert is set; both are wrapped and clamped, and localRotation is
 * rebuilt from them each unpaused frame. Start saves the inspector sensitivities as a baseline.
 * While PlayerWeapons reports aiming, single-axis instances halve their sensitivity, and they
 * restore it otherwise.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MouseLook : MonoBehaviour
{
	public Axes Axis;
	public float sensitivityX;
	public float sensitivityY;
	public float sensitivityXMax;
	public float sensitivityYMax;
	public float minimumX;
	public float maximumX;
	public float minimumY;
	public float maximumY;
	public float rotationX;
	public float rotationY;
	private object playerWeapons;
	public bool toggleMouseInvert;
	public MouseLook()
	{
		Axis = Axes.MouseXandY;
		sensitivityX = 15f;
		sensitivityY = 15f;
		sensitivityXMax = 10f;
		sensitivityYMax = 2f;
		minimumX = -360f;
		maximumX = 360f;
		minimumY = -60f;
		maximumY = 60f;
	}
	void Start()
	{
		sensitivityXMax = sensitivityX;
		sensitivityYMax = sensitivityY;
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	// Needs an object tagged playerWeapons that has a PlayerWeapons component.
	playerWeapons = GameObject.FindWithTag("playerWeapons").GetComponent("PlayerWeapons");
	}
	void Update()
	{
		if (!Camera.main)
		{
			return;
		}
		float mouseY = Input.GetAxis("Mouse Y") * (!toggleMouseInvert ? 1 : -1);
		if (!(Time.timeScale <= 0))
		{
			if (Axis == Axes.MouseXandY)
			{
				rotationX += Input.GetAxis("Mouse X") * sensitivityX;
				rotationY += mouseY * sensitivityY;
				Adjust360andClamp();
				transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
				// Yaw about up is applied first, then pitch about left in that turned frame.
				transform.localRotation = transform.localRotation * Quaternion.AngleAxis(rotationY, Vector3.left);
			}
			else
			{
				if (Axis == Axes.MouseX)
				{
					rotationX += Input.GetAxis("Mouse X") * sensitivityX;
					Adjust360andClamp();
					transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
				}
				else
				{
					rotationY += mouseY * sensitivityY;
					Adjust360andClamp();
					transform.localRotation = Quaternion.AngleAxis(rotationY, Vector3.left);
				}
			}
		}
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(playerWeapons, "aiming")))
		{
			// Only the MouseX and MouseY modes are adjusted. A MouseXandY instance keeps its
			// sensitivity while aiming.
			if (Axis == Axes.MouseX)
			{
				(GetComponent(typeof(MouseLook)) as MouseLook).sensitivityX = sensitivityXMax / 2;
			}
			if (Axis == Axes.MouseY)
			{
				(GetComponent(typeof(MouseLook)) as MouseLook).sensitivityY = sensitivityYMax / 2;
			}
		}
		else
		{
			if (Axis == Axes.MouseX)
			{
				(GetComponent(typeof(MouseLook)) as MouseLook).sensitivityX = sensitivityXMax;
			}
			if (Axis == Axes.MouseY)
			{
				(GetComponent(typeof(MouseLook)) as MouseLook).sensitivityY = sensitivityYMax;
			}
		}
	}
	/// <summary>
	/// Wraps each angle by 360 at most once, then clamps it. With the defaults, a rotationX of 370
	/// becomes 10, and a rotationY of 75 is clamped to 60.
	/// </summary>
	public virtual void Adjust360andClamp()
	{
		if (rotationX < -360)
		{
			rotationX += 360;
		}
		else
		{
			if (rotationX > 360)
			{
				rotationX -= 360;
			}
		}
		if (rotationY < -360)
		{
			rotationY += 360;
		}
		else
		{
			if (rotationY > 360)
			{
				rotationY -= 360;
			}
		}
		rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);
		rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
	}
	public virtual void Main()
	{
	}
}
