// Stand-in for the Unity engine's CanvasGroup: the alpha that fades use.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
