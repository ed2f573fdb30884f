/*
 * Flies a UI image along an arc from a source object toward one destination or a chain of them,
 * then snaps back, fires the "Click" trigger and starts again after 0.5 s, looping indefinitely.
 * setData picks the mode and enables Update; destinations are world points converted to screen
 * points.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DragEffect : MonoBehaviour
{
	public Vector3 src;
	public Vector3 dst;
	public float arcHeight = -1;
	private float speed = 8;
	private float multiDragSpeed = 4;
	private float destroyDis = 0.5f;
	public Image spRendrer;
	private float elapsedTime = 0;
	private GameObject srcObj;
	private float time;
	public Animator clickAnimator;
	private List<Vector3>destinations = null;
	private bool enable = false;
	private int counter = 0;
	/// <summary>
	/// The list is kept by reference and each entry's z is set to the source z, so the caller's
	/// list changes too.
	/// </summary>
	public void setData(GameObject _srcObj, List<Vector3> _dst, Sprite _sp)
	{
		counter = 0;
		destinations = null;
		destinations = _dst;
		srcObj = _srcObj;
		transform.position = _srcObj.transform.position;
		src = srcObj.transform.position;
		Vector3 v3;
		for (int i=0;i<destinations.Count;i++) {
			v3 = destinations [i];
			v3.z = src.z;
			destinations [i] = v3; 
		}
		dst = CameraController.mainCamera.WorldToScreenPoint (destinations[0]);
		spRendrer.sprite = _sp;
		time = Time.time;
		enable = true;
	}

	public void setData(GameObject _srcObj, Vector3 _dst, Sprite _sp)
	{
		counter = 0;
		destinations = null;
		srcObj = _srcObj;
		transform.position = _srcObj.transform.position;
		src = srcObj.transform.position;
		dst = CameraController.mainCamera.WorldToScreenPoint (_dst);
		dst.z = src.z;
		spRendrer.sprite = _sp;
		time = Time.time;
		enable = true;
	}

	void Update()
	{
		if (!enable) {
			return;
		}
		if (destinations != null) {
			if (counter == 0) {
				src = srcObj.transform.position;
			}
			float d = src.x;
			Vector3 tempDst = dst;
			float f = dst.x;
			float g = f - d; // distance
			
			// Lerping from the current x makes the motion ease out; y follows the share of
			// horizontal distance covered, and the arc term is zero at both ends and arcHeight at
			// the midpoint, e.g. d 0, f 10, x 5: 5 × −5 / −25 = 1.
			float x = Mathf.Lerp (transform.position.x, f, elapsedTime / multiDragSpeed);
			elapsedTime += Time.deltaTime;
			float y = Mathf.Lerp (src.y, tempDst.y, (x - d) / (g));
			float u = arcHeight * (x - d) * (x - f) / (-0.25f * g * g);
			
			Vector3 v3 = new Vector3 (x, y + u, transform.position.z);
			transform.position = v3;
			
			// Arrival means within 0.5 units in x and y; z is ignored.
			if (v3 == tempDst || Vector2.Distance(transform.position, tempDst) <= destroyDis)
			{
				counter +=1;
				// After the last destination it returns to the source and re-aims at the first;
				// otherwise the next leg starts where this one ended.
				if (counter >= destinations.Count) {
					time = Time.time;
					counter = 0;
					transform.position = srcObj.transform.position;
					src = srcObj.transform.position;
					elapsedTime = 0;
					clickAnimator.SetTrigger ("Click");
					enable = false;
					Invoke ("Enable", 0.5f);
					dst = CameraController.mainCamera.WorldToScreenPoint (destinations [counter]);
				} else {
					elapsedTime = 0;
					time = Time.time;
					enable = true;
					src = transform.position;
					dst = CameraController.mainCamera.WorldToScreenPoint (destinations [counter]);
				}
			}
		} else {
			// time comes from setData, so the first Update within 0.3 s resets and pauses 0.5 s
			// before the single-destination flight begins.
			if (Time.time < (time + 0.3f)) {
				resetAnim();
			}
			src = srcObj.transform.position;
			float d = src.x;
			Vector3 tempDst = dst;
			float f = dst.x;
			float g = f - d; // distance
			
			float x = Mathf.Lerp (transform.position.x, f, elapsedTime / speed);
			elapsedTime += Time.deltaTime;
			float y = Mathf.Lerp (src.y, tempDst.y, (x - d) / (g));
			float u = arcHeight * (x - d) * (x - f) / (-0.25f * g * g);
			
			Vector3 v3 = new Vector3 (x, y + u, transform.position.z);
			transform.position = v3;
			
			if (v3 == tempDst || Vector2.Distance(transform.position, tempDst) <= destroyDis)
			{
				resetAnim();
			}
		}
	}

	void resetAnim()
	{
		transform.position = srcObj.transform.position;
		src = srcObj.transform.position;
		elapsedTime = 0;
		clickAnimator.SetTrigger ("Click");
		enable = false;
		Invoke ("Enable", 0.5f);
	}

	private void Enable() {
		enable = true;
	}
}
