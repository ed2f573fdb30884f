/*
 * A Scrollbar subclass that logs during down and right navigation lookups and passes every
 * override straight to the base Scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slidertest : Scrollbar
{
	public override Selectable FindSelectableOnDown()
	{
		Debug.Log("Working");
		return base.FindSelectableOnDown();
	}

	public override Selectable FindSelectableOnLeft()
	{
		return base.FindSelectableOnLeft();
	}

	public override Selectable FindSelectableOnRight()
	{
		Debug.Log("Working");
		return base.FindSelectableOnRight();
	}

	public override void Select()
	{
		base.Select();
	}
}
