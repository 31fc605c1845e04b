// Stand-in for Unity's UI components (UnityEngine.UI, not Unity's code): they only hold what they show.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float _fillAmount = 1;
        public Sprite sprite;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
    }
}
