/*
 * Spawns a ParabolicFill copy for each fill request and parents it under this object; IsFilling
 * reports true while any child remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoFiller : Singleton<AutoFiller>
{
    public GameObject parabolicFill;
    public InvetoryView view;

    public void Fill(Sprite productUI, int _count, ShelfView shelfView)
    {
        GameObject parabolicGameObject = Instantiate(parabolicFill);
        ParabolicFill parabolic = parabolicGameObject.GetComponent<ParabolicFill>();

        parabolic.Fill(view.transform, productUI, _count, shelfView);
        parabolic.transform.parent = this.transform; 
        parabolic.transform.localScale = Vector3.one;
    }

    public bool IsFilling()
    {
        // Counts every child of this object, so anything else parented here also reads as filling.
        return this.transform.childCount != 0;
    }
}
