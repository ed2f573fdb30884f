/*
 * Each frame, shows no overlay, a half-fill overlay or a full-fill overlay on the trolley, chosen
 * from the Trolley item count and limit. It also sets draw order from vertical position, so
 * objects lower on screen draw in front.
 */
using UnityEngine;

public class BillingCounterTrolleyHandler : MonoBehaviour
{

    public SpriteRenderer[] HalfFill;
    public SpriteRenderer[] FullFill;

    //sorting order
    public SpriteRenderer mainImage;

    int SortingOrder;
    const int mainSortOrder = 0;
    const int fillSortOrder = 1;
    void Update()
    {
        // Example: y = 1.23 gives -1230 for the main image, and the fill overlays get -1229 so
        // they sit just above it.
        SortingOrder = Mathf.RoundToInt(this.transform.position.y * -1000);

        if(Trolley.getInstance().CurrentItemsCount <= 0){
            HalfFill[0].gameObject.SetActive(false);
            FullFill[0].gameObject.SetActive(false);
        }else if(Trolley.getInstance().CurrentItemsCount <= Trolley.getInstance().TrolleyLimit / 2){
            HalfFill[0].gameObject.SetActive(true);
            FullFill[0].gameObject.SetActive(false);
        }else{
            HalfFill[0].gameObject.SetActive(false);
            FullFill[0].gameObject.SetActive(true);
        }
        

        mainImage.sortingOrder = SortingOrder;

        HalfFill[0].sortingOrder = SortingOrder + fillSortOrder;
        FullFill[0].sortingOrder = SortingOrder + fillSortOrder;

    }
}
