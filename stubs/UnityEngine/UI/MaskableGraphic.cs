// Stands in for the Unity engine: MaskableGraphic, a Graphic a parent mask can clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
