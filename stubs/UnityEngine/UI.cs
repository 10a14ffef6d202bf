// Stand-in for the Unity engine: the UI text that the game's scripts write.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }
}
