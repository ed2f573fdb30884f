// Stands in for the Unity engine: the collision report sent with a contact (Physics2D.SendCollisionStay).
namespace UnityEngine
{
    public class Collision2D
    {
    }
}
