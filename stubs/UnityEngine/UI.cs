// Stand-in for the Unity engine's UI components, not the engine: the state the scripts read and set.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour { }

    public class Slider : Behaviour
    {
        public float value;
    }
}
