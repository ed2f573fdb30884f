using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The supermarket's walk grid, built from the Tile children of this object. A tile's grid
/// point (x, y) sits at the isometric position origin + ((x - y) * tileWidth / 2, (x + y) * tileHeight / 2).
/// </summary>
public class Grid : WalkGrid<Grid, ANode>
{
    public enum NEIGHBOUR_PRIOPRTY_ORDER
    {
        D_U_R_L
    }

    public float tileWidth = 1f;
    public float tileHeight = 0.5f;

    int gridSizeX;
    int gridSizeY;

    protected override void CreateGrid()
    {
        Tile[] tiles = GetComponentsInChildren<Tile>(true);
        gridSizeX = 0;
        gridSizeY = 0;
        for (int i = 0; i < tiles.Length; i++)
        {
            gridSizeX = Mathf.Max(gridSizeX, tiles[i].x + 1);
            gridSizeY = Mathf.Max(gridSizeY, tiles[i].y + 1);
        }
        grid = new ANode[gridSizeX, gridSizeY];
        for (int i = 0; i < tiles.Length; i++)
        {
            Tile tile = tiles[i];
            Vector3 worldPoint = ScreenToIsoPoints(tile.x, tile.y);
            if (tile.node == null)
            {
                tile.node = new ANode(true, worldPoint, tile.x, tile.y);
            }
            tile.node.position = worldPoint;
            tile.node.gridX = tile.x;
            tile.node.gridY = tile.y;
            tile.transform.position = worldPoint;
            tile.name = tile.node.ToString();
            grid[tile.x, tile.y] = tile.node;
        }
    }

    public static ANode GetNode(int x, int y)
    {
        return Instance.grid[x, y];
    }

    public static ANode GetNode(int[] id)
    {
        return Instance.grid[id[0], id[1]];
    }

    /// <summary>
    /// The node of the fixed spot SupermallConstants.NODE_IDS[id].
    /// </summary>
    public static ANode GetNodeFromId(int id)
    {
        return GetNode(SupermallConstants.NODE_IDS[id]);
    }

    /// <summary>
    /// The lift's way up: SupermallConstants.LiftTiles from the ground end (last) to the first floor end (first).
    /// </summary>
    public static List<ANode> LiftNodeGroundToFirst()
    {
        List<ANode> path = new List<ANode>();
        for (int i = SupermallConstants.LiftTiles.Count - 1; i >= 0; i--)
        {
            path.Add(GetNode(SupermallConstants.LiftTiles[i]));
        }
        return path;
    }

    public static List<ANode> LiftNodeFirstToGround()
    {
        List<ANode> path = new List<ANode>();
        for (int i = 0; i < SupermallConstants.LiftTiles.Count; i++)
        {
            path.Add(GetNode(SupermallConstants.LiftTiles[i]));
        }
        return path;
    }

    /// <summary>
    /// The four side neighbours inside the grid, walkable or not.
    /// </summary>
    public List<ANode> GetNeighbours(ANode node)
    {
        List<ANode> neighbours = new List<ANode>();
        AddNeighbour(neighbours, node.gridX, node.gridY - 1);
        AddNeighbour(neighbours, node.gridX, node.gridY + 1);
        AddNeighbour(neighbours, node.gridX + 1, node.gridY);
        AddNeighbour(neighbours, node.gridX - 1, node.gridY);
        return neighbours;
    }

    public static List<ANode> GetNeighboursByPriority(ANode node)
    {
        return Instance.GetNeighboursByPriority(node, NEIGHBOUR_PRIOPRTY_ORDER.D_U_R_L);
    }

    /// <summary>
    /// The walkable side neighbours in the given order: D is y - 1, U is y + 1, R is x + 1, L is x - 1.
    /// </summary>
    public List<ANode> GetNeighboursByPriority(ANode node, NEIGHBOUR_PRIOPRTY_ORDER order)
    {
        List<ANode> neighbours = new List<ANode>();
        switch (order)
        {
            case NEIGHBOUR_PRIOPRTY_ORDER.D_U_R_L:
                AddNeighbour(neighbours, node.gridX, node.gridY - 1);
                AddNeighbour(neighbours, node.gridX, node.gridY + 1);
                AddNeighbour(neighbours, node.gridX + 1, node.gridY);
                AddNeighbour(neighbours, node.gridX - 1, node.gridY);
                break;
        }
        neighbours.RemoveAll(x => !x.Walkable);
        return neighbours;
    }

    void AddNeighbour(List<ANode> neighbours, int x, int y)
    {
        if (x >= 0 && x < gridSizeX && y >= 0 && y < gridSizeY && grid[x, y] != null)
        {
            neighbours.Add(grid[x, y]);
        }
    }

    protected override Vector2 GridPoint(Vector3 worldPoint)
    {
        return IsoToScreenPoints(worldPoint);
    }

    /// <summary>
    /// Walk direction between two grid points (a queue's FlexibleGrid marks), numbered as in GetDirection.
    /// </summary>
    public int GetDirectionInQueue(Vector2 currentPos, Vector2 nextPos)
    {
        if (currentPos.x > nextPos.x)
            return 2;
        if (currentPos.x < nextPos.x)
            return 0;
        if (currentPos.y > nextPos.y)
            return 1;
        if (currentPos.y < nextPos.y)
            return 3;
        return -1;
    }

    /// <summary>
    /// World point to grid point (unrounded).
    /// </summary>
    public Vector2 IsoToScreenPoints(Vector3 point)
    {
        Vector3 origin = transform.position;
        float a = (point.x - origin.x) / (tileWidth / 2f);
        float b = (point.y - origin.y) / (tileHeight / 2f);
        return new Vector2((a + b) / 2f, (b - a) / 2f);
    }

    /// <summary>
    /// Grid point to world point.
    /// </summary>
    public Vector3 ScreenToIsoPoints(int x, int y)
    {
        Vector3 origin = transform.position;
        return new Vector3(origin.x + (x - y) * tileWidth / 2f, origin.y + (x + y) * tileHeight / 2f, 0f);
    }

    public Vector3 ScreenToIsoPoints(int[] id)
    {
        return ScreenToIsoPoints(id[0], id[1]);
    }

    public ANode NodeFromWorldPointToIsoPoint(Vector3 worldPosition)
    {
        Vector2 point = IsoToScreenPoints(worldPosition);
        int x = Mathf.Clamp(Mathf.RoundToInt(point.x), 0, gridSizeX - 1);
        int y = Mathf.Clamp(Mathf.RoundToInt(point.y), 0, gridSizeY - 1);
        return grid[x, y];
    }
}
