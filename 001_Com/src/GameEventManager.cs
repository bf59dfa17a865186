using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the game events
/// </summary>
public class GameEventManager : Singleton<GameEventManager> 
{
	const string GameEventsDirectoryInResources = "GameEvents";

	public bool isProcessingEvent
	{
		get { return _isProcessingEvent; }
		private set { _isProcessingEvent = value; }
	}

	/// <summary>
	/// Front of the list plays next; an immediate insert takes index 0.
	/// </summary>
	List<GameEventObject> eventsQueue = new List<GameEventObject>();
	GameEventObject currentEventObject;
	IEnumerator currentEventCoroutine;

	bool _isProcessingEvent = false;

	// Gets the game event object based on prefab name
	GameEventObject CreateGameEventObject(string eventName)
	{
		// Load resource
		string path = GameEventsDirectoryInResources + "/" + eventName;
		GameObject gameEventPrefab = Resources.Load<GameObject>(path);

		GameEventObject gameEventReference = null;

		if(gameEventPrefab != null)
			gameEventReference = gameEventPrefab.GetComponent<GameEventObject>();

		if(gameEventReference == null)
			return null;

		// Check if the event is marked for play only once
		if(gameEventReference.playOneTimeOnly && IsEventPlayedBefore(eventName))
			return null;

		// Create game object
		GameEventObject gameEvent = Instantiate(gameEventReference);
		// The name is set to the event name, which SaveEventRecord uses as the PlayerPrefs key.
		gameEvent.name = eventName;
		gameEvent.transform.SetParent(transform);
		return gameEvent;
	}

	/// <summary>
	/// Play an event of eventName
	/// </summary>
	/// <returns>The event.</returns>
	/// <param name="eventName">Event name.</param>
	/// <param name="eventObjectInitialization">Used to initialize the event object</param>
	public GameEventObject PlayEvent(string eventName, System.Action<GameEventObject> eventObjectInitialization = null, bool playImmediatelyAfterCurrentEvent = false)
	{
		GameEventObject gameEvent = CreateGameEventObject(eventName);
		if(gameEvent == null)
			return null;

		// Runs before queuing, so fields are set before OnEventStarted.
		if(eventObjectInitialization != null)
			eventObjectInitialization(gameEvent);

		PlayEvent(gameEvent, playImmediatelyAfterCurrentEvent);
		return gameEvent;
	}

	/// <summary>
	/// Play the event
	/// </summary>
	/// <param name="eventObject">Game event.</param>
	/// <param name="playImmediatelyAfterCurrentEvent">If set to <c>true</c> play immediately after current event (Queue will be overridden).</param>
	public void PlayEvent(GameEventObject eventObject, bool playImmediatelyAfterCurrentEvent = false)
	{
		// Add the event in queue
		if(playImmediatelyAfterCurrentEvent)
		{
			// Inserted at the front; several immediate inserts play newest first.
			eventsQueue.Insert(0, eventObject);
		}
		else
		{
			eventsQueue.Add(eventObject);
		}

		// Parenting to the manager also covers events not built by CreateGameEventObject.
		eventObject.transform.SetParent(transform);

		// Process the queued event
		StartCoroutine("ProcessingEvents");
	}

	IEnumerator ProcessingEvents()
	{
		if(isProcessingEvent)
			yield break;

		isProcessingEvent = true;

		while(eventsQueue.Count > 0)
		{
			currentEventObject = eventsQueue[0];
			eventsQueue.RemoveAt(0);

			if(currentEventObject != null)
			{
				// Save event record
				SaveEventRecord(currentEventObject.name);

				currentEventObject.OnEventStarted();
				currentEventCoroutine = currentEventObject.Play();
				yield return StartCoroutine(currentEventCoroutine);

				// The event may have been destroyed during Play, so it is checked again before
				// ending.
				if(currentEventObject != null)
				{
					currentEventObject.OnEventEnded();
					Destroy(currentEventObject.gameObject);
				}
			}
		}

		isProcessingEvent = false;
	}
	
	void SaveEventRecord(string eventName)
	{
		// Only the key's presence matters, not the value.
		PlayerPrefs.SetInt(eventName, 1);
	}

	public void StopCurrentEvent()
	{
		// Stops the event without calling OnEventEnded, then restarts processing for the rest of
		// the queue.
		if(currentEventCoroutine != null)
		{
			StopCoroutine(currentEventCoroutine);
			currentEventCoroutine = null;
		}

		if(currentEventObject != null)
			Destroy(currentEventObject.gameObject);

		StopProcessingEvents();
		StartCoroutine("ProcessingEvents");
	}

	public void StopProcessingEvents()
	{
		if(isProcessingEvent)
		{
			// The flag is cleared first so the next ProcessingEvents start is not rejected.
			isProcessingEvent = false;
			StopCoroutine("ProcessingEvents");
		}
	}

	/// <summary>
	/// Gets whether the game event is played before.
	/// </summary>
	/// <returns><c>true</c>, if event played before, <c>false</c> otherwise.</returns>
	/// <param name="eventName">Event name.</param>
	public static bool IsEventPlayedBefore(string eventName)
	{
		// Any PlayerPrefs key with this name counts, whatever it holds.
		return PlayerPrefs.HasKey(eventName);
	}

	public static void DeleteAllEventRecords()
	{
		// Clears records only for prefab names in the resources folder, since the record key is
		// the prefab name.
		GameObject[] eventObjects = Resources.LoadAll<GameObject>(GameEventsDirectoryInResources);
		for(int i = 0; i < eventObjects.Length; i++)
		{
			GameObject obj = eventObjects[i];
			PlayerPrefs.DeleteKey(obj.name);
			eventObjects[i] = null;
		}
		// Prefabs cannot go through UnloadAsset; once unreferenced they go with the unused assets.
		Resources.UnloadUnusedAssets();
	}

}
