// Plain stand-in of the Unity engine written for this project: UnityEngine.UI.Image (keeps what is set on it; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite overrideSprite { get; set; }
    }
}
