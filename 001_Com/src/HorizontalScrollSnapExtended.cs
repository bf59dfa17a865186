/*
 * Extends the UI Extensions horizontal scroll snap with an empty editor validation hook.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HorizontalScrollSnapExtended : UnityEngine.UI.Extensions.HorizontalScrollSnap
{
	private void OnValidate()
	{
		
	}
}
