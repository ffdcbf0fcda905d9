// Stand-in for Unity's UI components (UnityEngine.UI). Unity itself is not here: they hold what the
// scripts set, for the start to print; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Scrollbar : Component
    {
        float _size;

        /// <summary>Kept within 0 to 1, as Unity does.</summary>
        public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
    }
}
