/*
 * Holds a private reference to a production item and has no behaviour of its own.
 */
using IsoTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class ProductionItemView : MonoBehaviour
{
	private ProductionItem item;
}
