using System.Collections.Generic;
using IsoTools;
using UnityEngine;

/// <summary>
/// The farm map's walk grid: a node per map tile (MapInfo.MAP_SIZE square), at the tile's world
/// point on the iso world. A tile a building stands on is not walkable (Util.writeCollisionCell).
/// Directions are numbered 0 toward +x, 1 toward -y, 2 toward -x, 3 toward +y on the grid.
/// </summary>
public class GridMap : WalkGrid<GridMap, ANodeMap>
{
    protected override void CreateGrid()
    {
        int size = MapInfo.MAP_SIZE;
        grid = new ANodeMap[size, size];
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                Vector2 world = IsoWorld.Instance.IsoToScreen(new Vector3(x, y, 0f));
                grid[x, y] = new ANodeMap(true, new Vector3(world.x, world.y, 0f), x, y);
            }
        }
    }

    public static ANodeMap GetNode(int[] id)
    {
        return Instance.grid[id[0], id[1]];
    }

    static bool inside(int x, int y)
    {
        return x >= 0 && y >= 0 && x < MapInfo.MAP_SIZE && y < MapInfo.MAP_SIZE;
    }

    /// <summary>
    /// The side neighbours inside the grid, walkable or not.
    /// </summary>
    public List<ANodeMap> GetNeighbours(ANodeMap node)
    {
        List<ANodeMap> neighbours = new List<ANodeMap>();
        for (int dir = 0; dir < 4; dir++)
        {
            int x = node.gridX + stepX(dir);
            int y = node.gridY + stepY(dir);
            if (inside(x, y))
            {
                neighbours.Add(grid[x, y]);
            }
        }
        return neighbours;
    }

    /// <summary>
    /// The walkable side neighbours, the one ahead in direction dir first, then the two sides, the
    /// one behind last.
    /// </summary>
    public static List<ANodeMap> GetNeighboursByPriority(ANodeMap node, int dir)
    {
        List<ANodeMap> neighbours = new List<ANodeMap>();
        int[] order = { dir, (dir + 1) % 4, (dir + 3) % 4, (dir + 2) % 4 };
        for (int i = 0; i < order.Length; i++)
        {
            int x = node.gridX + stepX(order[i]);
            int y = node.gridY + stepY(order[i]);
            if (inside(x, y) && Instance.grid[x, y].walkable)
            {
                neighbours.Add(Instance.grid[x, y]);
            }
        }
        return neighbours;
    }

    static int stepX(int dir)
    {
        return dir == 0 ? 1 : (dir == 2 ? -1 : 0);
    }

    static int stepY(int dir)
    {
        return dir == 3 ? 1 : (dir == 1 ? -1 : 0);
    }

    public ANodeMap NodeFromWorldPointToIsoPoint(Vector3 worldPosition)
    {
        Vector3 iso = IsoWorld.Instance.ScreenToIso(worldPosition);
        int x = Mathf.Clamp(Mathf.RoundToInt(iso.x), 0, MapInfo.MAP_SIZE - 1);
        int y = Mathf.Clamp(Mathf.RoundToInt(iso.y), 0, MapInfo.MAP_SIZE - 1);
        return grid[x, y];
    }

    protected override Vector2 GridPoint(Vector3 worldPoint)
    {
        return IsoWorld.Instance.ScreenToIso(worldPoint);
    }

    /// <summary>
    /// As GetDirection, but keeps the previous direction while the move still goes that way, so a
    /// walker does not turn on a slanting step; the previous one when the points share a spot.
    /// </summary>
    public int GetDirectionWithPrevDirection(Vector2 currentPos, Vector2 nextPos, int prevDir)
    {
        Vector3 curr = IsoWorld.Instance.ScreenToIso(currentPos);
        Vector3 next = IsoWorld.Instance.ScreenToIso(nextPos);
        float dx = next.x - curr.x;
        float dy = next.y - curr.y;
        if (Mathf.Abs(dx) < 0.01f && Mathf.Abs(dy) < 0.01f)
        {
            return prevDir;
        }
        if ((prevDir == 0 && dx > 0.01f) || (prevDir == 2 && dx < -0.01f) || (prevDir == 3 && dy > 0.01f) || (prevDir == 1 && dy < -0.01f))
        {
            return prevDir;
        }
        return GetDirection(currentPos, nextPos);
    }
}
