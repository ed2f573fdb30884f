// Stands in for the Unity engine: the hinge joint a body turns on.
namespace UnityEngine
{
    public class HingeJoint2D : Behaviour
    {
    }
}
