// Stand-in for the Kino image effects' digital glitch, a camera component: it keeps its intensity
// (nothing is drawn).
namespace Kino
{
    public class DigitalGlitch : UnityEngine.MonoBehaviour
    {
        public float intensity;
    }
}
