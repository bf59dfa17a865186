using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the main camera briefly, for a hit or an impact. Each frame the camera is moved by a
/// random offset that fades out over duration; the previous offset is taken back first, so the
/// camera's own following is not disturbed and it ends where it would have been.
/// </summary>
public class CameraShakeBehaviour : MonoBehaviour
{
	public float duration = 0.2f;
	public float strength = 0.2f;

	private Coroutine shakeCoroutine;
	private Transform shakenCamera;
	private Vector3 currentOffset;

	/// <summary>
	/// A shake while one runs starts it again from full strength.
	/// </summary>
	public void Shake()
	{
		Camera mainCamera = Camera.main;
		if (mainCamera == null || !gameObject.activeInHierarchy)
		{
			return;
		}

		StopShake();
		shakenCamera = mainCamera.transform;
		shakeCoroutine = StartCoroutine(ShakeCamera());
	}

	private void OnDisable()
	{
		StopShake();
	}

	private void StopShake()
	{
		if (shakeCoroutine != null)
		{
			StopCoroutine(shakeCoroutine);
			shakeCoroutine = null;
		}

		if (shakenCamera != null)
		{
			shakenCamera.position -= currentOffset;
		}

		shakenCamera = null;
		currentOffset = Vector3.zero;
	}

	private IEnumerator ShakeCamera()
	{
		float elapsedTime = 0f;
		while (elapsedTime < duration && shakenCamera != null)
		{
			shakenCamera.position -= currentOffset;
			currentOffset = Random.insideUnitSphere * strength * (1f - elapsedTime / duration);
			shakenCamera.position += currentOffset;

			yield return null;
			elapsedTime += Time.deltaTime;
		}

		shakeCoroutine = null;
		StopShake();
	}
}
