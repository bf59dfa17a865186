/*
 * A platform that flashes, vanishes and comes back after a player touches it. Two chained
 * coroutines run the cycle, and isDeactivating makes touches during the cycle be ignored.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class FloatingPlatform : MonoBehaviour {

  public GameObject platform;
  public Renderer platformRenderer;
  public float deactivateDuration = 1.0f;
  public int rendererFlashLoops = 6;
  public float reactivateDuration = 2.0f;
  public float reactivateFadeDuration = 0.3f;

  private bool isDeactivating;

  IEnumerator StartDeactivating() {
    isDeactivating = true;
    // Each yoyo loop takes deactivateDuration, so the defaults flash for 6 × 1.0 = 6 seconds. An
    // even loop count ends back at the starting alpha.
    var tween = platformRenderer.material.DOFade(0.0f, deactivateDuration).SetLoops(rendererFlashLoops, LoopType.Yoyo).SetEase(Ease.Linear);
    yield return tween.WaitForCompletion();
    platform.gameObject.SetActive(false);
    StartCoroutine(StartReactivating());
  }

  IEnumerator StartReactivating() {
    yield return new WaitForSeconds(reactivateDuration);
    platform.gameObject.SetActive(true);
    var tween = platformRenderer.material.DOFade(1.0f, reactivateFadeDuration);
    yield return tween.WaitForCompletion();
    isDeactivating = false;
  }

  private void OnTriggerEnter(Collider otherCollider) {
    if (isDeactivating) { return; }
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null) {
      StartCoroutine(StartDeactivating());
    }
  }

}
