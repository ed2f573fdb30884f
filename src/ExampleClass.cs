/*
 * Logs mouse events on this object's collider and tints its material: red on enter, slowly less
 * red while hovered, and white on exit.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
	public Renderer rend;

	private void Start()
	{
		Debug.Log(base.gameObject.name);
		// The mouse handlers use this cached renderer.
		rend = GetComponent<Renderer>();
	}

	public void OnMouseEnter()
	{
		Debug.Log("OnMouseEnter");
		rend.material.color = Color.red;
	}

	public void OnMouseOver()
	{
		Debug.Log("OnMouseOver");
		// Removes 0.1 of red per second, so after 2 seconds of hovering the red channel falls from
		// 1 to 0.8.
		rend.material.color -= new Color(0.1f, 0f, 0f, 0f) * Time.deltaTime;
	}

	public void OnMouseExit()
	{
		Debug.Log("OnMouseExit");
		rend.material.color = Color.white;
	}

	private void OnMouseUpAsButton()
	{
		Debug.Log(base.gameObject.name);
	}
}
