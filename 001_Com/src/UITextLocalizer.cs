/*
 * Shows the localized string for key on a Text on this object, filling it on Awake and again on
 * each language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLocalizer : MonoBehaviour {
	public string key;

	private Text _targetText;

	public Text targetText {
		get {
			if (_targetText == null) {
				_targetText = GetComponent<Text>();
			}
			return _targetText;
		}
	}

	void Awake () {
		// Without a Text, nothing is subscribed.
		if (targetText != null) {
			LocalizationManager.LanguageChangedEvent += OnLanguageChanged;
			UpdateText();
		}
	}

	void OnDestroy () {
		LocalizationManager.LanguageChangedEvent -= OnLanguageChanged;
	}
	
	public void UpdateText () {
		if (targetText == null) return;

		if (string.IsNullOrEmpty(key)) return;

		// A missing key leaves the current text as is, instead of showing the key that Localize
		// returns as its fallback.
		if (!LocalizationManager.HasKey(key)) {
			return;
		}

		targetText.text = LocalizationManager.Localize(key);
	}

	void OnLanguageChanged (string language) {
		UpdateText();
	}
}
