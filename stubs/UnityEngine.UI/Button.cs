// Stand-in for Unity's UI Button: the start program's click does nothing through one that is not
// interactable.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
