// Stand-in for TextMesh Pro: a UI text is the string it shows.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
