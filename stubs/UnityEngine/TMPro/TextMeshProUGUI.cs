// Headless stand-in for TMPro.TextMeshProUGUI (not TextMeshPro).
namespace TMPro
{
    /// <summary>
    /// A TextMeshPro text on a UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
