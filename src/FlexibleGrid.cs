using UnityEngine;

/// <summary>
/// The grid point of a queue or path place, for walk directions.
/// </summary>
public class FlexibleGrid : MonoBehaviour
{
    public int x;
    public int y;
}
