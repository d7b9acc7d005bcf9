// A stand-in for the Unity engine, not Unity's code: the UI types that src/ uses.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}

// Only so that `using TMPro;` resolves.
namespace TMPro
{
    public class TMP_Text { }
}
