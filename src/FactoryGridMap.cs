/*
 * Builds a list of isometric grid points in world space and draws each one as a diamond outline in
 * the editor. Awake publishes the component through the static Instance field and derives the cell
 * counts from gridSize and NodeRadius. It fills gridArray only when the object has no child
 * transforms. ScreenToIsoPoints and IsoToScreenPoints convert in opposite directions, both scaled
 * by half of Width plus offsetX and half of Height plus offsetY.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class FactoryGridMap : MonoBehaviour
{
    public static FactoryGridMap Instance = null;
    public Vector2 gridSize;
    public float NodeRadius = 0.5f;
    float nodeDiameter;
    int gridSizeX, gridSizeY;
    
    public float Width = 1.58f;
    public float Height = 0.79f;

    Vector3 worldBottomLeft;

    public float offsetX = 0f;
    public float offsetY = 0f;

    public static bool isShowTileImage = false;
    public Transform tileobj;
    public Vector3[] gridArray;
    int gridCount = 0;

    private void Awake()
    {
        Instance = this;
        nodeDiameter = NodeRadius * 2;
        // Cell counts are gridSize divided by the diameter and rounded; with NodeRadius 0.5 and
        // gridSize (10, 8) this gives 10 by 8 cells and 80 points.
        gridSizeX = Mathf.RoundToInt(gridSize.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(gridSize.y / nodeDiameter);

        if (transform.childCount <= 0)
        {
            CreateIsoGrid();
        }
    }

    private void CreateIsoGrid()
    {
        gridArray = new Vector3[gridSizeX * gridSizeY];
        // Points are stored x-major, so cell (x, y) lands at index x * gridSizeY + y as gridCount
        // advances once per inner step.
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                Vector3 worldPoint = worldBottomLeft + Vector3.right * (x * nodeDiameter + NodeRadius) + Vector3.up * (y * nodeDiameter + NodeRadius);
                worldPoint = ScreenToIsoPoints(x, y);
                gridArray[gridCount] = worldPoint;
                gridCount++;
            }
        }
    }


    void OnDrawGizmos()
    {
        foreach (var item in gridArray)
        {
            // The diamond uses fixed half-extents rather than Width and Height, so changing those
            // fields moves the points but not the outline size.
            Vector2 up = new Vector2(item.x, item.y + 0.3925f);
            Vector2 down = new Vector2(item.x, item.y - 0.3925f);
            Vector2 left = new Vector2(item.x - .785f, item.y);
            Vector2 right = new Vector2(item.x + .785f, item.y);

            Gizmos.color = Color.black;
            Gizmos.DrawLine(up, left);
            Gizmos.DrawLine(up, right);
            Gizmos.DrawLine(left, down);
            Gizmos.DrawLine(right, down);
        }
    }

    public Vector2 IsoToScreenPoints(Vector3 _pos)
    {
        // Gives fractional cell indices back; with default sizes cell (2, 1) sits at (0.79,
        // 1.185), and 0.79/0.79 = 1 and 1.185/0.395 = 3 give x = (1+3)/2 = 2 and y = (3-1)/2 = 1.
        float x = (_pos.x / ((Width + offsetX) / 2) + _pos.y / ((Height + offsetY) / 2)) / 2;
        float y = (_pos.y / ((Height + offsetY) / 2) - (_pos.x / ((Width + offsetX) / 2))) / 2;

        return new Vector2(x, y);
    }

    public Vector2 ScreenToIsoPoints(int _x, int _y)
    {
        Vector2 _pos;
        _pos.x = (_x - _y) * ((Width + offsetX) / 2);
        _pos.y = (_x + _y) * ((Height + offsetY) / 2);

        return _pos;
    }
}
