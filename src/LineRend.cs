/*
 * Fades the attached LineRenderer each frame, lowering end color c2 by 2 alpha per second and
 * start color c1 by 4. The object is destroyed once both alphas reach zero.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LineRend : MonoBehaviour
{
	public Color c1;

	public Color c2;

	public LineRenderer lineRenderer;

	public LineRend()
	{
	}

	public virtual void Start()
	{
		lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
	}

	public virtual void Update()
	{
		lineRenderer.SetColors(c1, c2);
		c2.a = c2.a - 0.4f * Time.deltaTime * 5;
		c1.a = c1.a - 0.4f * Time.deltaTime * 10;
		if (c1.a <= 0 && c2.a <= 0)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
