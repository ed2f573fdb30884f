/*
 * Shows a production-queue slot either as an empty text placeholder or as an icon, and briefly
 * pulses a newly set icon. Given a sprite, setData schedules click after 0.1 seconds. click runs a
 * coroutine that scales the icon from 1 to 1.2 and back, each leg going through reapeatLearp.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ProductionQueObjectUI : MonoBehaviour
{
		public Image		icon;
		public Text			text;

		private float		duration = 0.2f;
		private float		speed = 1.0f;

        private MapItem item;

		public void setData (Sprite sp,MapItem _item)
		{
        item = _item;
        text.text = SupermallConstants.Empty;
        text.font = Assets.SimpleLocalization.Localise.getFont();
		if (sp == null) {
			text.gameObject.SetActive (true);
			icon.gameObject.SetActive (false);
		} else {
			text.gameObject.SetActive (false);
			icon.gameObject.SetActive (true);
			icon.sprite = sp;
            Invoke("click",0.1f);
		}
	
	}

		void click ()
		{
				StartCoroutine (ClickRoutine (icon.transform));
		}

		IEnumerator ClickRoutine (Transform obj)
		{
		Vector3 startScale = Vector3.one;
				Vector3 endScale = startScale * 1.2f;
                yield return reapeatLearp(startScale, endScale, duration, obj);
                yield return reapeatLearp(endScale, startScale, duration, obj);
		}

	IEnumerator reapeatLearp (Vector3 a, Vector3 b, float duration, Transform obj)
	{
			
			float i = 0.0f;
			// With duration 0.2 and speed 1 the rate is 5, so each leg takes about 0.2 seconds. On
			// the last frame i can pass 1, and Vector3.Lerp clamps t, so the scale lands exactly
			// on b.
			float rate = (1.0f / duration) * speed;
			while (i < 1.0f) {
					i += Time.deltaTime * rate;
					obj.localScale = Vector3.Lerp (a, b, i);
					yield return null;
			}
	}
}
