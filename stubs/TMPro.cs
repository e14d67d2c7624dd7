// Stand-in for TextMeshPro's text component (TMPro.TMP_Text): the text it shows, nothing drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
