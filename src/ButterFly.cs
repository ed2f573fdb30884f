/*
 * Wanders a butterfly across the map through CustomStart and CustomUpdate, which a caller must
 * invoke. It starts at a random point and heading inside the map bounds. It then alternates ten
 * seconds of straight flight with five seconds of curving, at the same slow speed throughout.
 */
using UnityEngine;

/// <summary>
/// Butter fly.
/// </summary>
public class ButterFly : MonoBehaviour {

	public Animator[] animators;
	private float time;
	private bool animChange;
	private float movementSpeed = 0.5f;
	private int multiplier = -1; 

	#region CUSTOMMETHODS

	/// <summary>
	/// Custom start.
	/// </summary>
	public void CustomStart()
	{
		float x = Random.Range (CameraController.MapMinX,CameraController.MapMaxX);
		float y = Random.Range(CameraController.MapMinY,CameraController.MapMaxY);
		transform.position = new Vector3(x, y, 0);
		transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
		time = Time.time;
		// Collects animators from this object and its children, replacing any inspector
		// assignment.
		animators = this.GetComponentsInChildren<Animator>();
	}

	/// <summary>
	/// Custom update.
	/// </summary>
	public void CustomUpdate()
	{
		if (animChange == false)
		{
			transform.position += (transform.up * Time.deltaTime * movementSpeed);
			if (Time.time - time > 10)
			{
				animChange = true;
				// Each curve begins with a 5 degree turn and an even-odds direction, then turns
				// 0.2 degrees per frame for five seconds.
				transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0,0,5));
				time = Time.time;
				int rand = Random.Range(0, 100);
				if(rand<50){
					multiplier = -1;
				}else{
					multiplier = 1;
				}
			}
		}
		else
		{
			transform.position += (transform.up * Time.deltaTime * movementSpeed);
			transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0,0 ,multiplier*0.2f ));
			if (Time.time - time >  5)
			{
				time = Time.time;
				animChange = false;
			}
		}

		// Past the map bounds plus a one-unit margin, the butterfly is clamped back inside and
		// rotated 180 degrees, which reverses a heading that turns only about z.
		if(transform.position.x < CameraController.MapMinX - 1f || transform.position.x > CameraController.MapMaxX + 1f 
		   || transform.position.y < CameraController.MapMinY - 1f || transform.position.y > CameraController.MapMaxY + 1f)
		{
			transform.position = new Vector3(Mathf.Clamp(transform.position.x,CameraController.MapMinX,CameraController.MapMaxX),Mathf.Clamp(transform.position.y,CameraController.MapMinY,CameraController.MapMaxY),transform.position.z);
			transform.Rotate(transform.eulerAngles, 180);
		}
	}
	#endregion
}
