// Stand-in for the TextFx text-animation asset: a UI Text whose animation manager is asked to play.
// The animation itself is a renderer's and is left out; the text shows as it is.
namespace TextFx
{
    public class TextFxAnimationManager
    {
        public void PlayAnimation(float delay, int animationIndex) { }
    }

    public class TextFxUGUI : UnityEngine.UI.Text
    {
        [System.NonSerialized] public TextFxAnimationManager AnimationManager = new TextFxAnimationManager();
    }
}
