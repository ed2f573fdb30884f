/*
 * Empty singleton component; all of its behaviour comes from the Singleton base.
 */
using UnityEngine;

public class ShowTiles : Singleton<ShowTiles>
{
}
