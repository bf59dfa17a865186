/*
 * Plays splash images in order after an initial delay. Each one fades in and holds for its own
 * duration, and every image except the last fades out. The next scene then loads if a name is set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One splash image and how many seconds it stays fully shown.
/// </summary>
[System.Serializable]
public class SplashImageInfo {
	public Sprite sprite;
	public float duration = 1f;
}

public class SplashImagePanelController : MonoBehaviour {
	public Image splashImage;
	public SplashImageInfo[] imageInfoList = new SplashImageInfo[0];
	public string nextSceneName;
	public float initialDelay = 2f;
	public float fadeDuration = 1f;
	
	private void Start() {
		StartCoroutine(Play());
	}
	
	private IEnumerator Play() {
		// reset alpha
		var imageColor = splashImage.color;
		// Starting transparent lets the first image fade in from nothing.
		imageColor.a = 0f;
		splashImage.color = imageColor;
		
		yield return new WaitForSeconds(initialDelay);
		
		// With an empty list, the next scene loads right after the initial delay.
		for(var i = 0; i < imageInfoList.Length; i++) {
			// change image
			splashImage.sprite = imageInfoList[i].sprite;
			
			// tween in
			var tween = splashImage.DOFade(1f, fadeDuration);
			yield return tween.WaitForCompletion();
			
			// wait for duration
			yield return new WaitForSeconds(imageInfoList[i].duration);
			
			// tween out
			if(i < imageInfoList.Length - 1) {
				tween = splashImage.DOFade(0f, fadeDuration);
				yield return tween.WaitForCompletion();
			}
		}
		
		ProceedToNextScene();
	}
	
	private void ProceedToNextScene() {
		if(!string.IsNullOrEmpty(nextSceneName)) {
			GameSceneManager.GoToScene(nextSceneName);
		}
	}
}
