// Stand-in for Unity's UI components (UnityEngine.UI): the values the scripts set and read.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        public CanvasRenderer canvasRenderer {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }
    }

    public class Button : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Scrollbar : Behaviour
    {
    }
}
