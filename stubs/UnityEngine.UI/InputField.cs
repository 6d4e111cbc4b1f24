// Stand-in for Unity's UI InputField: its text. There is no on-screen keyboard to open.
namespace UnityEngine.UI
{
    public class InputField : Behaviour
    {
        public string text;

        public void ActivateInputField()
        {
        }
    }
}
