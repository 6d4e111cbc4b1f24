// Stand-in for Unity's UI Text: a label.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
