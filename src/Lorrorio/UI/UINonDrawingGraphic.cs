using UnityEngine.UI;

namespace Lorrorio.UI
{
    /// <summary>
    /// Used to Raycast without having to draw a quad that could block the view
    /// </summary>
    public class UINonDrawingGraphic : Graphic
    {
        /// <summary>
        /// With both overrides empty, nothing is rebuilt or drawn, yet the Graphic still receives
        /// raycasts.
        /// </summary>
        public override void SetMaterialDirty()
        {
            // Nope, we don't use a material
        }

        public override void SetVerticesDirty()
        {
            // Nope, we don't have anything to draw
        }
    }
}
