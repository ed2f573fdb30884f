 /*
  * Shows the given crop sprite and then destroys its own GameObject one second after SetCrops is
  * called.
  */
 using UnityEngine;
 using UnityEngine.UI;

public class CutCrops : MonoBehaviour {

    public SpriteRenderer sprite;
    public Image setEffectSprite;
    PRODUCT_IDS id;
    Vector3 destinationPos;
    public void SetCrops(Sprite sp)
    {
        sprite.sprite = sp;
        Destroy(gameObject, 1);
    }
}
