// Stand-in for TextMesh Pro's TextMeshProUGUI: the text component of a UI canvas.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
