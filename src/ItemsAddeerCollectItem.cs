/*
 * Flies product icons along arcs from a start point to targetPos. Fill records the start point and
 * starts StartAnim, which spawns one icon per product every 0.1 s into AnimationItem. Update moves
 * every listed icon each frame and destroys it on arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Items adder collect item.
/// this script reponsible for moving images independently to particular destination
/// </summary>
public class ItemsAddeerCollectItem : MonoBehaviour
{
	static ItemsAddeerCollectItem instance;


	[Tooltip("Position we want to hit")]
	public Vector3 startPos;
	[Tooltip("Position we want to hit")]
	public Transform targetPos;
	public Transform product;
	Vector3 vTargetPos;

	public List<Transform> AnimationItem;

	int destroyCount ;
	/// <summary>
	/// Horizontal speed, in units/sec
	/// </summary>
	[Tooltip("Horizontal speed, in units/sec")]
	public float speed = 8;
	/// <summary>
	/// How high the arc should be, in units
	/// </summary>
	[Tooltip("How high the arc should be, in units")]
	public float arcHeight = 1;
	/// <summary>
	/// The static Instance points at the most recently awakened component.
	/// </summary>
	void Awake(){
		instance = this;
	}

	public static ItemsAddeerCollectItem Instance {
		get {
			return instance;
		}
	}

	void Update()
	{
		for (int i=0; i<AnimationItem.Count; i++) {
			float x0 = startPos.x;
			float x1 = targetPos.position.x;
			float dist = (x1 - x0);

			// MoveTowards gives a constant horizontal speed of speed units per second and never
			// overshoots x1.
			float nextX = Mathf.MoveTowards (AnimationItem [i].position.x, x1, speed * Time.deltaTime);
			float baseY = Mathf.Lerp (startPos.y, targetPos.position.y, dist == 0 ? 1f : (nextX - x0) / dist);
			// The arc is zero at both ends and equals arcHeight at the horizontal midpoint. With
			// dist 0 there is no arc, and the base y is the target's y.
			float arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);

			Vector3 movePosition = new Vector3 (nextX, baseY + arc, AnimationItem [i].position.z);

			AnimationItem [i].position = movePosition;
			vTargetPos = targetPos.position;
			vTargetPos.z = movePosition.z;
			// The target's z is replaced with the item's own z, so only x and y have to match;
			// Unity's Vector3 equality allows for a tiny tolerance.
			if (movePosition == vTargetPos) {
				Arrived (AnimationItem [i]);
			}
		}
	}

	void Arrived(Transform trm){
		AnimationItem.Remove (trm);
		Destroy ( trm.gameObject);
		destroyCount++;
	}
	
	public void Fill(Transform startPosi,List<ProductInfo> products){
		destroyCount = 0;
		startPos = startPosi.position;
		StartCoroutine (StartAnim (products));
	}

	IEnumerator StartAnim(List<ProductInfo> products){
		if (AnimationItem == null) {
			AnimationItem = new List<Transform> ();
		}

		// Spawning is staggered by 0.1 s, so three products take about 0.3 s to appear after the
		// first wait.
		yield return new WaitForSeconds (0.1f);
		for (int i = 0; i < products.Count; i++) {
			Transform trm = Instantiate(product);
			trm.GetComponent<SpriteRenderer> ().sprite = LoadAllAssets.GetProductIconO (products [i].OrganincProductIconName);
			trm.position = startPos;
			trm.parent = transform;
			AnimationItem.Add (trm);
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount and the child indices stay
	/// stable while this loop runs.
	/// </summary>
	public void DestroyGameObjects(){
		for (int i = 0; i < transform.childCount; i++) {
			AnimationItem.Remove(transform.GetChild(i));
			Destroy (transform.GetChild (i).gameObject);

		}
	}

}
