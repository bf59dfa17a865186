/*
 * Counts each object broken by this gadget's breaker as an armor-charge wall break and broadcasts
 * a message for it.
 */
using UnityEngine;

public class DashGearGadget : DashGadget
{
	public ObjectBreaker objectBreaker;

	void Start()
	{
		objectBreaker.BreakObjectEvent += OnBreakObject;
	}

	void OnDestroy()
	{
		// A destroyed breaker compares equal to null in Unity, so the unsubscribe is skipped for
		// it.
		if (objectBreaker != null) {
			objectBreaker.BreakObjectEvent -= OnBreakObject;
		}
	}

	void OnBreakObject(Collider otherCollider)
	{
		GameDataManager.gameData.gameStatistics.destroyedWallCount_ArmorCharge += 1;

		Messenger.Broadcast ("BreakWallWithArmorCharge");
	}
}
