// Stand-in for Unity's UI components (UnityEngine.UI): a text label and a button's interactable state.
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
}
