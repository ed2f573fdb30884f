/*
 * Picks the dog's starting animation state and keeps its canvas drawn at a depth that matches the
 * map tiles. Start sets animator value 1 only in the map scene on a first load, and 2 in every
 * other case. LateUpdate works out the canvas sorting order again every frame.
 */
using UnityEngine;
using IsoTools;

public class DogManager : MonoBehaviour {
    
    public Animator animator;
    public Canvas canvas;
    public Transform postion;

    Vector3 layerToSet = Vector3.zero;

    void Start()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            if (FtueManager.isLoadingForTheFirstTime)
            {
                animator.SetInteger(SupermallConstants.Enable, 1);
            }
            else
            {
                animator.SetInteger(SupermallConstants.Enable, 2);
            }
        }
        else
        {
            animator.SetInteger(SupermallConstants.Enable, 2);
        }
    }

    void LateUpdate()
    {
        layerToSet = Vector3.zero;
        layerToSet = IsoWorld.Instance.ScreenToIso(transform.position - layerToSet);

        Vector3 layer = Vector3.zero;
        int valueX = Mathf.RoundToInt(49f);
        int valueY = Mathf.RoundToInt(41f);

        // Sorting comes from the layer value of the fixed tile at index [49, 41], scaled by 4, so
        // a layer of 10 gives sorting order 40.
        layer.y = Util.getLayerValue(MapInfo.tileIndex[valueX, valueY], 1);
        canvas.sortingOrder = (int)(layer.y * 4);
    }
}
