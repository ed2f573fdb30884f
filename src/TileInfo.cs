/*
 * Holds data for one map tile. In the editor, a tile whose isUsable is false draws a nonWalkable
 * icon 0.4 units above its position, so blocked tiles stand out in the scene view.
 */
using IsoTools;
using UnityEngine;

public class TileInfo : MonoBehaviour
{
    private Vector2 startPoint;
    private Vector2 endPoint;
    private float Diff_X;
    private float Diff_Y;
    private SpriteRenderer child;
    [SerializeField]
    private int value;
    private IsoObject iso;
    private int postionX;
    private int positionY;
    public bool isUsable = true;
    private int usedByMapItem = -1;
    private Vector2 pointToDraw = Vector2.zero;

    private void OnDrawGizmos()
    {
        if (!isUsable)
        {
            pointToDraw.x = transform.position.x;
            pointToDraw.y = transform.position.y + 0.4f;
            Gizmos.DrawIcon(pointToDraw, "nonWalkable.png", true);
        }
    }
}
