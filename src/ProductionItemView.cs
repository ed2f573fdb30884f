/*
 * Holds a private reference to a production item and has no behaviour of its own.
 */
using Cequence;
using Deveel.Math;
using IsoTools;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Assets.SimpleLocalization;

public class ProductionItemView : MonoBehaviour
{
	private ProductionItem item;
}
