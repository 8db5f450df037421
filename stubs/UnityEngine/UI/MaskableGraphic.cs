// Headless stand-in for UnityEngine.UI.MaskableGraphic (not Unity).
namespace UnityEngine.UI
{
    /// <summary>
    /// A graphic that a mask can clip; there is no clipping here.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
