// Stand-in for the Unity engine's Application: a link is printed, not opened; Quit ends the start
// program.
namespace UnityEngine
{
    public static class Application
    {
        public static void OpenURL(string url)
        {
            System.Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Engine.HasQuit = true;
        }
    }
}
