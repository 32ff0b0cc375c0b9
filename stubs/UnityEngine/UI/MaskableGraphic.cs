// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (not the engine): a graphic a Mask can clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
