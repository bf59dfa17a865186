/*
 * Moves this object with the scaled mouse position, reports that position to VRInputModule, and
 * forwards trigger entry, exit and left clicks on the touched collider as pointer events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{
		public float xSens, ySens;

		void Update()
		{
			// Z is kept so the cursor stays at its current depth; y is also lowered by one unit
			// after scaling.
			Vector3 position = new Vector3(Input.mousePosition.x * xSens, Input.mousePosition.y * ySens - 1f, transform.position.z);
			transform.position = position;
			VRInputModule.cursorPosition = transform.position;

			if (Input.GetMouseButtonDown(0) && currentCollider)
			{
				VRInputModule.PointerSubmit(currentCollider.gameObject);
			}
		}

		private Collider currentCollider;

		void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}

		void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			currentCollider = null;
		}
	}
}
