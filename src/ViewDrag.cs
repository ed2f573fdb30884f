/*
 * Drags the map with the first mouse button. A press records the pointer and map positions. Each
 * frame the button is held, the map moves opposite to the pointer's world-space movement since the
 * press.
 */
using UnityEngine;

public class ViewDrag : MonoBehaviour
{
	private Vector3 hit_position = Vector3.zero;

	private Vector3 current_position = Vector3.zero;

	private Vector3 camera_position = Vector3.zero;

	private float z;

	public Transform map;

	private Vector3 startPos;

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			hit_position = Input.mousePosition;
			camera_position = map.position;
			startPos = Input.mousePosition;
		}
		if (Input.GetMouseButton(0))
		{
			current_position = Input.mousePosition;
			LeftMouseDrag();
		}
	}

	private void LeftMouseDrag()
	{
		// Both points get the same depth, so they convert on one plane and their difference is
		// only the pointer's movement.
		current_position.z = camera_position.y;
		hit_position.z = camera_position.y;
		Vector3 b = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
		// Negated, so a 2-unit drag to the right puts the map at its press-time x minus 2.
		b *= -1f;
		// The offset is added to the press-time position rather than last frame's position, so
		// per-frame error does not build up.
		Vector3 position = camera_position + b;
		map.position = position;
	}
}
