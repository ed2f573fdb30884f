/*
 * Drives an effect through an Animator integer parameter. Start applies animId, and changeEffect
 * switches to another value or destroys the object when given -1. Disabling the object also
 * deactivates all of its children.
 */
using UnityEngine;

/// <summary>
/// Effect handler: used to disable and change the effect -level up effect - prefab.
/// </summary>
public class EffectHandler : MonoBehaviour {

	public int animId;
	public Animator animator;
	public ParticleSystem particleSystem;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		animator.SetInteger(SupermallConstants.EFFECT, animId);
	}

	/// <summary>
	/// To change effect of an animation.
	/// </summary>
	/// <param name="effect">Effect.</param>
	public void changeEffect(int effect)
	{
		if(effect != -1)
		{
			animator.SetInteger(SupermallConstants.EFFECT, effect);
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}
	
	/// <summary>
	///Disable the effect.
	/// </summary>
	public void disableEffect()
	{
		transform.gameObject.SetActive(false);
	}

	public void playParticles()
	{
		particleSystem.Play();
	}

	/// <summary>
	/// On disable all the child gameobject
	/// </summary>
	void OnDisable()
	{
		// The children stay inactive after the object is re-enabled until something activates them
		// again.
		for(int i =0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
