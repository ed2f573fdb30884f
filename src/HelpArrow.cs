/*
 * Holds Inspector references for a hint overlay: hint, hand and arrow objects, continue text,
 * canvas and highlight animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpArrow : MonoBehaviour
{
    public GameObject hint;
    public GameObject uiHand;
    public GameObject uiArrow;
    public GameObject actualArrow;
    public Text tapToContine;
    public Transform hintOriginalTransform;
    public Canvas canvas;
    public Animator tapToContineHIghlight;
}
