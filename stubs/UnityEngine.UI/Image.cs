// Stand-in for Unity's UI Image: blank art; a shown image is what pointer presses hit.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
