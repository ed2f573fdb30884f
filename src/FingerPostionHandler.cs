/*
 * Places the text transform at one of a list of preset local positions, chosen by index, also in
 * edit mode.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FingerPostionHandler : MonoBehaviour {

	public Transform TextPostion;
	public List<Vector3> postionOfText;

	public void setPostion (int selectedIndex) {
		TextPostion.localPosition = postionOfText [selectedIndex];
	}

}
