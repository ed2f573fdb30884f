// Stands in for the Unity engine: the collision report (collisions are not simulated, so none is sent).
namespace UnityEngine
{
    public class Collision2D
    {
    }
}
