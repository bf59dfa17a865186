/*
 * Runs a level countdown on the shared UI timer. It shows the timer and polls it each frame; when
 * the timer reaches zero, it closes it, plays an optional named event and raises
 * CountdownFinishedEvent. A completed or lost game closes the timer without firing anything.
 */
using UnityEngine;

public class LevelCountdownTimerController : MonoBehaviour {

  public float duration;
  public string countdownFinishedEvent;
  public bool startCountdownOnStart = true;
  public bool autoDestroy = true;

  public event System.Action CountdownFinishedEvent;

  private void Start() {
    if (startCountdownOnStart) {
      StartCountdown();
    }
  }

  private void Update() {
    if (Singleton<GameManager>.instance.gameState == GameState.Completed || Singleton<GameManager>.instance.gameState == GameState.GameOver) {
      Singleton<GameUIManager>.instance.countdownTimer.Close();
      // Without autoDestroy, this branch repeats on every frame while the game stays in that
      // state.
      if (autoDestroy) {
        Destroy(gameObject);
      }
      return;
    }
    // Fires once the UI countdown reaches zero; autoDestroy then removes this object, else it
    // stops watching until the countdown is started again.
    if (Singleton<GameUIManager>.instance.countdownTimer.countdown <= 0) {
      OnCountdownFinished();
      if (autoDestroy) {
        Destroy(gameObject);
      } else {
        enabled = false;
      }
    }
  }

  public void StartCountdown() {
    // Re-enables Update, which disables itself after a finish when autoDestroy is off.
    enabled = true;
    Singleton<GameUIManager>.instance.countdownTimer.Show(duration);
  }

  private void OnCountdownFinished() {
    Singleton<GameUIManager>.instance.countdownTimer.Close();
    if (!string.IsNullOrEmpty(countdownFinishedEvent)) {
      Singleton<GameEventManager>.instance.PlayEvent(countdownFinishedEvent);
    }
    if (CountdownFinishedEvent != null) {
      CountdownFinishedEvent();
    }
  }
}
