/*
 * Collects nodes in order and keeps a running total distance, to which each addNode call adds its
 * step cost.
 */
using System.Collections.Generic;

public class Path {

	public List<Node> nodes = new List<Node>();
	private float distance;
	
	public List<Node> Nodes {
		get { return nodes; }
	}
	
	public void addNode(Node n, float dist) {
		distance += dist;
		nodes.Add(n);
	}

	public float Distance {
		get { return distance; }
		// Overwriting the total does not reset it; later addNode calls add to the new value.
		set { distance = value; }
	}
}
