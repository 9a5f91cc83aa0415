// Stand-in for TextMesh Pro (TMPro): a text component with the members the game calls.
namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight }

    public class TextMeshPro : UnityEngine.UI.Graphic
    {
        public string text = "";
        public int sortingOrder;
        public TextAlignmentOptions alignment;
    }
}
