/*
 * A scene object for one graph vertex, identified by id. Awake builds its Edges from two inspector
 * lists: oneWayNodes add outgoing edges only, and twoWayNodes also add the reverse edge to the
 * neighbour. Graphs walks these edges when searching routes, and nodes compare equal by Id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class Node : MonoBehaviour
{
    public int id;
    private List<Edge> edges = new List<Edge>();
    public List<Node> oneWayNodes = new List<Node>();
    public List<Node> twoWayNodes = new List<Node>();

    /// <summary>
    /// Casts without a type check, so a non-Node argument throws. Two Node objects with the same id
    /// count as equal, which findPath's Contains relies on.
    /// </summary>
    public override bool Equals(object o)
    {
        if (((Node)o).Id.Equals(this.id))
        {
            return true;
        }
        return false;
    }

    void Awake()
    {

        foreach (Node node in oneWayNodes)
        {
            addConnectedNode(node);
        }
        foreach (Node node in twoWayNodes)
        {
            addTwoWayConnectedNode(node);
        }
    }

    public List<Edge> Edges
    {
        get
        {
            return edges;
        }
    }

    public string toString()
    {
        return "N: " + this.Id;
    }

    public int Id
    {
        get
        {
            return id;
        }
    }
    public float X
    {
        get
        {
            return transform.position.x;
        }
    }
    public float Y
    {
        get
        {
            return transform.position.y;
        }
    }

    public void setId(int id)
    {
        this.id = id;
    }
    public void addConnectedNode(Node node)
    {
        if (node != null)
        {
            Edge edge = new Edge();
            edge.Node1 = this;
            edge.Node2 = node;
            edge.Dist = approx_distance(transform.position, node.transform.position);
            edges.Add(edge);
        }
    }

    /// <summary>
    /// If two nodes list each other as two-way, each ends up with two edges to the other.
    /// </summary>
    public void addTwoWayConnectedNode(Node node)
    {
        if (node != null)
        {
            Edge edge = new Edge();
            edge.Node1 = this;
            edge.Node2 = node;
            float dist = approx_distance(transform.position, node.transform.position);
            edge.Dist = dist;
            edges.Add(edge);

            Edge edge1 = new Edge();
            edge1.Node1 = node;
            edge1.Node2 = this;
            edge1.Dist = dist;
            node.Edges.Add(edge1);
        }
    }

    /// <summary>
    /// Returns the straight-line distance in three dimensions from Vector3.Distance.
    /// </summary>
    public static float approx_distance(Vector3 point1, Vector3 point2)
    {
        return Vector3.Distance(point1, point2);
    }
}
