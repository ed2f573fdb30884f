/*
 * Pooled popup that shows a product icon and a negative count above the map, then hands itself
 * back to GameObjectPooling after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Seeds : MonoBehaviour 
{

    public SpriteRenderer sprite;
    public Text countText;

    public void SetDetails(Sprite sp, int count)
    {
        sprite.sprite = sp;
        countText.gameObject.SetActive(true);
        // A count of 0 hides the text and shows only the icon.
        if(count != 0)
            countText.text = Util.AppendString(new string[] { Assets.SimpleLocalization.LocalizationManager.getKritidevString("-"), count.ToString() });
        else
            countText.gameObject.SetActive(false);
        
        countText.font = Assets.SimpleLocalization.Localise.getFont();
        // Schedules the method named by SupermallConstants.addBackToPool to run one second later.
        // addBackToPool below returns this object to the seed pool.
        Invoke(SupermallConstants.addBackToPool, 1.0f);
    }

    void addBackToPool()
    {
        Singleton<GameObjectPooling>.Instance.addSeedBackToSeedPool(this);
    }   
}
