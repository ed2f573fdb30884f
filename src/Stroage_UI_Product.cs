using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class Stroage_UI_Product : MonoBehaviour {

	
}
