// Stand-in for the Unity engine's GUILayout: nothing is drawn; a button is clicked through
// Engine.ClickGui.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static bool Button(string text)
        {
            return text == Engine.GuiClick;
        }
    }
}
