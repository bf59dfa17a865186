/*
 * One meter cell that switches its sprite between filled and empty when filled is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValueMeterSlot : MonoBehaviour {
	public Image image;
	public Sprite spriteFilled;
	public Sprite spriteEmpty;
	
	private bool _filled;
	public bool filled {
		get {
			return _filled;
		}
		set {
			_filled = value;
			image.sprite = _filled ? spriteFilled : spriteEmpty;
		}
	}
}
