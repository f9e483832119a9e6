// Stand-in for Unity UI's Image (UnityEngine.UI) and TextMesh Pro's text (TMPro).
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;

        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
