/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class Stroage_UI_Product : MonoBehaviour {

	
}
