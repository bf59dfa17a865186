// Stand-in for UnityEngine.LayerMask: a bit mask of layers that converts to and from int.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        /// <summary>Unity's built-in layers, then the one the game names, as the first user layer.</summary>
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy" };
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(layerNames, layerName); }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
