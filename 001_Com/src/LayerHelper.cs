using UnityEngine;

public static class LayerHelper
{
	/// <summary>
	/// True when the mask has the bit of the layer, e.g. layer 8 in a mask of 1 &lt;&lt; 8.
	/// </summary>
	public static bool ContainsLayer(LayerMask mask, int layer)
	{
		return (mask.value & (1 << layer)) != 0;
	}
}
