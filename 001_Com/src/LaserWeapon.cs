/*
 * Turns a laser on after an optional charge effect plays for chargeDuration seconds and turns it
 * off on demand. isActivated is set as charging starts, so Activate is ignored while charging, and
 * Deactivate stops a pending coroutine so the laser is not switched on after it.
 */
using UnityEngine;
using System.Collections;

public class LaserWeapon : MonoBehaviour
{
	public bool isActivated { get; private set; }
	public float lastActivationTime { get; private set; }

	public Laser laser;
	public ParticleSystem chargeEffect;
	public float chargeDuration;

	Coroutine activationCoroutine;

	IEnumerator Activating()
	{
		isActivated = true;
		lastActivationTime = Time.time;

		if (chargeEffect != null)
		{
			chargeEffect.Play(true);
			yield return new WaitForSeconds(chargeDuration);
			chargeEffect.Stop(true);
		}
		laser.gameObject.SetActive(true);
		laser.UpdateLaser();
	}

	public void Activate()
	{
		if (isActivated)
			return;

		activationCoroutine = StartCoroutine(Activating());
	}

	public void Deactivate()
	{
		if (!isActivated)
			return;

		isActivated = false;
		if (activationCoroutine != null)
		{
			StopCoroutine(activationCoroutine);
			activationCoroutine = null;
		}
		if (chargeEffect != null)
			chargeEffect.Stop(true);
		laser.gameObject.SetActive(false);
	}
}
