/*
 * Controls a floating XP label. setData shows the amount and adds it to the sub-XP total at once.
 * DestroyEffect later plays a HUD XP effect and returns the label to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class XPEffect : MonoBehaviour
{
	public Text text;
    
	public int setXp{ get; set; }
	public bool called = false;

    public void setData()
    {
		called = false;
		text.text = setXp + SupermallConstants.XP;
		text.transform.parent.localScale = new Vector3 (0.005137086f,0.005137086f,0.005137086f);
		XP.CurrentSubXP += setXp;
    }

	public void DestroyEffect()
	{
		// The called flag keeps repeated calls from scheduling more than one removal.
		if (!called) {
			Invoke ("DestroyObject", 2f);
		}
		called = true;
	}

	public void DestroyObject()
	{
		if(gameObject != null)
		{
			called = true;
			if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
				HudEffect.Insatnce.Effect (transform.position, EFFECT_TYPE.XP, setXp.ToString (), null, true);
			} else {
				HudEffect.Insatnce.Effect (transform.position, EFFECT_TYPE.XP, setXp.ToString (), null, false);
			}
			// Resets the flag so the pooled label can be scheduled again.
			called = false;
			Singleton<GameObjectPooling>.Instance.addEffectBackToSeedPool (this);
		}
	}
}
