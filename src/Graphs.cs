/*
 * Holds the nodes of one route network and answers route queries over it. Nodes come from the
 * serialized list or from addNode, and the Edges that Node builds link them. findPath lists every
 * route from a source to a destination by depth-first recursion, cloning the partial Path at each
 * branch. getShortestPath then picks the route with the lowest Distance. The int fields are node
 * ids that callers pass to getNodeWithID to find the entry, exit and buy points.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A directed link between two nodes. Node's add methods set Node1 to the node whose Edges list
/// holds the edge and Node2 to the neighbour, with Dist as the straight-line distance between them.
/// </summary>
[System.Serializable]
public class Edge
{
    private Node node1;
    private Node node2;
    private int node1Id;
    private int mopde2Id;
    private float dist;
    public Edge() { }

    public float Dist
    {
        get { return dist; }
        set { dist = value; }
    }
    public Node Node1
    {
        get { return node1; }
        set { node1 = value; }
    }
    public Node Node2
    {
        get { return node2; }
        set { node2 = value; }
    }
}
public class Graphs : MonoBehaviour
{
    /// <summary>
    /// Default node ids. Because they are public fields, Unity can override them per instance in
    /// the inspector.
    /// </summary>
    public int enterNode = 111;
    public int exitNode = 666;
    public int buyNode = 555;

    public int thinkingNode = 444;
    public int thinkingbuyNOdeDivider = 333;
    public int buyNode_truck = 888;

    public List<Node> nodes = new List<Node>();

    /// <summary>
    /// Every findPath call reuses this list and returns it directly, so a list returned by an
    /// earlier call is cleared and refilled by the next one.
    /// </summary>
    private List<Path> availablePaths = new List<Path>();
    private Path path = new Path();

    public List<Node> Nodes
    {
        get
        {
            return nodes;
        }
    }

    public Node getAnyNode()
    {
        int size = Nodes.Count;
        // Random.Range with ints excludes the upper bound, so index runs from 0 to Count-1. An
        // empty list gives 0, and the indexer then throws.
        int index = Random.Range(0, size);
        return Nodes[index];
    }

    public int getBuyNodeForTransport(TRANSPOPRT_TYPE type)
    {
        if (type == TRANSPOPRT_TYPE.TRUCK)
            return buyNode_truck;
        return buyNode;
    }
    /// <summary>
    /// Reversed travel swaps the two ends. With the defaults, getEnterNode(true) gives 666 and
    /// getExitNode(true) gives 111.
    /// </summary>
    public int getEnterNode(bool isReverse)
    {
        if (isReverse)
            return exitNode;
        return enterNode;
    }

    public int getExitNode(bool isReverse)
    {
        if (isReverse)
            return enterNode;
        return exitNode;
    }

    public void resetNodes()
    {
        nodes.Clear();
    }

    public void addNode(Node node)
    {
        nodes.Add(node);
    }

    public Node getNodeWithID(int id)
    {
        foreach (Node node in nodes)
        {
            if (node.Id == id)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks at random among nodes whose id differs from id. If no node qualifies,
    /// Random.Range(0,0) returns 0 and temp[0] throws.
    /// </summary>
    public Node getNodeOtherNode(int id)
    {
        List<Node> temp = new List<Node>();
        foreach (Node node in nodes)
        {
            if (node.Id != id)
            {
                temp.Add(node);
            }
        }
        return temp[Random.Range(0, temp.Count)];
    }

    public Node getNodeAt(int index)
    {
        if (index >= nodes.Count)
        {
            return null;
        }
        else
        {
            return nodes[index];
        }
    }

    public List<Path> findPath(Node src, Node dest)
    {
        if (src == null || dest == null)
        {
            return null;
        }

        // The shared list and path are reset so that results from a previous query do not carry
        // over. The path is seeded with src at distance 0 before recursing.
        availablePaths.Clear();
        path.Nodes.Clear();
        path.Distance = 0;

        path.addNode(src, 0);

        findPath(src, dest, availablePaths, path);

        return availablePaths;

    }

    public Path getShortestPath(Node src, Node dest)
    {
        // When both ends have the same id, the answer is a one-node path and no search is run.
        if (src.Id == dest.Id)
        {
            Path path1 = new Path();
            path1.addNode(src, 0);
            return path1;
        }

        float shortest = float.MaxValue;
        int index = 0;
        List<Path> paths = findPath(src, dest);

        if (paths.Count == 0 || paths == null)
            return null;

        // A linear scan that keeps the first minimum, so on a tie the route found earlier wins.
        for (int i = 0; i < paths.Count; i++)
        {
            Path path = paths[i];
            if (path.Distance < shortest)
            {
                shortest = path.Distance;
                index = i;
            }
        }
        return paths[index];
    }

    /// <summary>
    /// Copies the node references into a new list, so each branch of the search extends its own
    /// copy and leaves the caller's path unchanged.
    /// </summary>
    public Path makeClone(Path path)
    {
        Path temp = new Path();
        for (int i = 0; i < path.Nodes.Count; i++)
        {
            temp.Nodes.Add(path.Nodes[i]);
        }
        temp.Distance = path.Distance;
        return temp;
    }

    /// <summary>
    /// Checks both ends of each edge out of src. An end equal to dest completes a route, which is
    /// stored and not extended. An end not already on the path is appended with the edge's Dist and
    /// explored recursively, which keeps routes free of cycles. For edges built by Node, Node1 is
    /// src itself and is already on the path, so only Node2 leads further. Contains and Equals
    /// compare nodes by Id.
    /// </summary>
    public void findPath(Node src, Node dest, List<Path> paths, Path path)
    {
        for (int i = 0; i < src.Edges.Count; i++)
        {
            Edge edge = src.Edges[i];

            if (edge.Node1.Equals(dest))
            {
                Path temp = makeClone(path);
                temp.addNode(edge.Node1, edge.Dist);
                paths.Add(temp);
            }
            else if (!path.Nodes.Contains(edge.Node1))
            {
                Path temp = makeClone(path);
                temp.addNode(edge.Node1, edge.Dist);
                findPath(edge.Node1, dest, paths, temp);
            }

            if (edge.Node2.Equals(dest))
            {
                Path temp = makeClone(path);
                temp.addNode(edge.Node2, edge.Dist);
                paths.Add(temp);
            }
            else if (!path.Nodes.Contains(edge.Node2))
            {
                Path temp = makeClone(path);
                temp.addNode(edge.Node2, edge.Dist);
                findPath(edge.Node2, dest, paths, temp);
            }
        }
    }
}
