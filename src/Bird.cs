/*
 * Moves a bird across the map in repeating cycles of about six seconds, through CustomStart and
 * CustomUpdate, which a caller must invoke. The bird starts either near the camera or at a random
 * point and heading inside the map bounds. It flies straight for three seconds, then curves faster
 * for three with the animator state set to 1. It is pushed back inside when it drifts past a
 * one-unit margin.
 */
using UnityEngine;

/// <summary>
/// Bird.
/// </summary>
public class Bird : MonoBehaviour {

	public bool isBirdonCamera;
	private Animator anim;
	private float time;
	private bool animChange;
	private float movementSpeed = 2.5f;
	private int multiplier = -1; 

	#region CUSTOMMETHODS

	/// <summary>
	/// Custom start.
	/// </summary>
	public void CustomStart()
	{
		anim = this.GetComponent<Animator>();

		// In the friends scene the bird always starts at a random map position, whatever the
		// inspector setting.
		if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
		{
			isBirdonCamera = false;
		}

		if (isBirdonCamera == true) 
		{
			// The camera start is 4 units right of and above the camera, turned 145 degrees about
			// z.
			float x = CameraController.Instance.transform.position.x + 4;
			float y = CameraController.Instance.transform.position.y + 4;
			transform.position = new Vector3(x, y, 0);
			transform.Rotate(new Vector3(0, 0, 145));
			time = Time.time;
		}
		else
		{
			float x = Random.Range (CameraController.MapMinX,CameraController.MapMaxX);
			float y = Random.Range(CameraController.MapMinY,CameraController.MapMaxY);
			transform.position = new Vector3(x, y, 0);
			transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
			time = Time.time;
		}
	}

	/// <summary>
	/// Custom update.
	/// </summary>
	public void CustomUpdate()
	{
		if (animChange == false)
		{
			transform.position += (transform.up * Time.deltaTime * movementSpeed);
			if (Time.time - time > 3)
			{
				animChange = true;
				// Each curve begins with a 5 degree turn and picks left or right with even odds.
				transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0,0,5));
				anim.SetInteger(SupermallConstants.State, 1);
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
			transform.position += (transform.up * Time.deltaTime * movementSpeed * 1.5f);
			// The curve turns 0.2 degrees per frame, so its total turn depends on the frame rate.
			transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0,0 ,multiplier*0.2f ));
			if (Time.time - time >  3)
			{
				anim.SetInteger(SupermallConstants.State, 0);
				time = Time.time;
				animChange = false;
			}
		}

		// Outside the bounds plus a one-unit margin, the position is clamped back to the bounds.
		// The bird is then rotated 180 degrees about the axis given by its Euler angles, which
		// reverses its heading when it is rotated only about z.
		if(transform.position.x < CameraController.MapMinX - 1f || transform.position.x > CameraController.MapMaxX + 1f 
		   || transform.position.y < CameraController.MapMinY - 1f || transform.position.y > CameraController.MapMaxY + 1f)
		{
			transform.position = new Vector3(Mathf.Clamp(transform.position.x,CameraController.MapMinX,CameraController.MapMaxX),Mathf.Clamp(transform.position.y,CameraController.MapMinY,CameraController.MapMaxY),transform.position.z);
			transform.Rotate(transform.eulerAngles, 180);
		}
	}
	#endregion

}
