/*
 * Animates a loading spinner. Update turns the rotate transform clockwise, one full turn per
 * second, while a coroutine hides the child dots one by one and then shows them again in reverse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingRotator : MonoBehaviour
{
	public RectTransform rotate;
	public GameObject[] childs;
    RectTransform tra;
    Coroutine routine;

	private int count = 0;
	private float angle = 360, time = 1;
	private Vector3 axis = new Vector3(0,0,1);
	private bool disable = true;

	private void OnEnable()
	{
		routine = StartCoroutine("enableDisableChilds");
	}

	private void OnDisable()
	{
		StopCoroutine(routine);
	}

	private void Update()
	{
		axis.z = -(angle * Time.deltaTime / time);
		axis.x = 0;
		axis.y = 0;
		rotate.Rotate(axis);
	}

	/// <summary>
	/// With 4 children it hides 0, 1 and 2 with growing waits, then shows 3, 2, 1 and 0, and
	/// repeats. childs must not be empty. count and disable survive OnDisable, so the cycle resumes
	/// where it stopped.
	/// </summary>
	IEnumerator enableDisableChilds()
	{
		while(true)
		{
			if (disable)
			{
				childs[count].SetActive(false);
				count++;
                if (count >= childs.Length - 1)
				{
					count = childs.Length-1;
					disable = false;
				}
				yield return new WaitForSeconds(0.1f * count);
			}
			else
			{
				childs[count].SetActive(true);
				count--;
                if (count < 0)
				{
					count = 0;
					disable = true;
                }
			}
			yield return new WaitForSeconds(0.1f);
        }
	}
}
