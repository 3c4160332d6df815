// Plain stand-in for the Unity engine: the UI components, holding plain state.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
