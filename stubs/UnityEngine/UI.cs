// A plain stand-in for Unity's UI: only the members that are called.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text;
}

public class Image : Behaviour
{
    public Color color;
}

public class Button : Behaviour
{
    public ClickEvent onClick = new ClickEvent();

    // Stand-in only: a tap reaches the listeners while the button is enabled.
    public void Tap()
    {
        if (enabled)
            onClick.listeners?.Invoke();
    }

    public class ClickEvent
    {
        internal System.Action listeners;

        public void AddListener(System.Action call) => listeners += call;
    }
}
