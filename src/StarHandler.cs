/*
 * Sets a star's animator state and, when a star is collected, adds sub-XP, attempts an XP upgrade
 * for the last star and shows an XP effect.
 */
using UnityEngine;

public class StarHandler : MonoBehaviour {
	public Animator starHandler;
	public bool isLastStar = false;

	public void setState(STAR_STATE state){
		isLastStar = false;
		starHandler.SetInteger (SupermallConstants.Recieved,(int)state);
	}

	public void addSubXp(){
		int celebSubXp = 1;
		if (XP.CurrentXP == 1 && XP.CurrentDAY > 2 && isLastStar) {
			// For example, a SubXp target of 10 with 7 current adds 3 instead of 1.
			int val = GameEngine.xpDetails.SubXp - (int)XP.CurrentSubXP;
			if (val > 0) {
				celebSubXp = val;
			}
		}
		XP.CurrentSubXP +=celebSubXp;
		bool valX = true;
		if (isLastStar) {
			valX = XP.Instance.UpgradeXP ();
		}
		// Cleared so a later call does not upgrade again unless the flag is set anew.
		isLastStar = false;
		if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)){
			HudEffect.Insatnce.Effect(transform.position,EFFECT_TYPE.XP,"1",null,true);
		}else{
			HudEffect.Insatnce.Effect(transform.position,EFFECT_TYPE.XP,"1",null,false);
		}
	}
}
