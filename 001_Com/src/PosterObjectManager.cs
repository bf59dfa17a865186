/*
 * Picks a subset of the scene's poster objects and fills them with an image fetched from the game
 * server for the current level. Start selects the posters, then the Download coroutine fetches the
 * level-to-image table into a static field shared by all instances. It then downloads that level's
 * image and applies it to each selected poster. The downloaded texture belongs to this manager and
 * is destroyed with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

[System.Serializable]
public class PosterAdInfo {
	public int level;
	public string image_path;
}

public class PosterObjectManager : MonoBehaviour {
	public PosterObject[] posterObjects;
	public bool selectPosterRandomly;
	public float selectedPosterPercent = 0.5f;
	public int minSelectedPosterCount = 1;
	public List<PosterObject> selectedPosterObjects;
	private Texture2D posterTexture;
	/// <summary>
	/// Static, so it is downloaded once and reused by later managers; it stays null after a failed
	/// or empty download, and the next manager retries.
	/// </summary>
	private static Dictionary<int, PosterAdInfo> posterAdInfoTable;

	private void Start() {
		if(posterObjects == null || posterObjects.Length == 0) {
			return;
		}
		SelectPosters();
		StartCoroutine(Download());
	}

	private IEnumerator Download() {
		if(posterAdInfoTable == null) {
			// Waiting here makes sure the table is filled before the content lookup reads it.
			yield return StartCoroutine(DownloadPosterAdInfoList());
		}
		StartCoroutine(DownloadPosterContent());
	}

	private void OnDestroy() {
		if(posterTexture != null) {
			DestroyImmediate(posterTexture);
			posterTexture = null;
		}
	}

	private void SelectPosters() {
		if(selectPosterRandomly == false) {
			// Without random selection, a list set in the inspector is kept, and an empty one
			// means all posters.
			if(selectedPosterObjects == null || selectedPosterObjects.Count == 0) {
				selectedPosterObjects = new List<PosterObject>(posterObjects);
			}
		}
		else { // chooses from posters randomly
			// Example: 4 posters at 0.1 round to 0, then are raised to min(minSelectedPosterCount,
			// 4), which selects 1 poster with the default minimum.
			int count = Mathf.RoundToInt(posterObjects.Length * Mathf.Clamp01(selectedPosterPercent));
			int minRequiredCount = Mathf.Min(minSelectedPosterCount, posterObjects.Length);
			count = Mathf.Max(count, minRequiredCount);
			selectedPosterObjects = ListHelper.ChooseSet(posterObjects, count);
		}
	}

	private IEnumerator DownloadPosterAdInfoList() {
		string url = GameServerAPI.GetPosterAdInfoListUrl();
		WWW www = new WWW(url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			www.Dispose();
			yield break;
		}
		string data = www.text;
		if(!string.IsNullOrEmpty(data)) {
			List<PosterAdInfo> posterAdInfoList = new List<PosterAdInfo>();
			// Expects a JSON array of objects; non-object items are skipped, and missing keys
			// leave level 0 and image_path null.
			List<object> dataObjects = Json.Deserialize(data) as List<object>;
			if(dataObjects != null) {
				for(int i = 0; i < dataObjects.Count; i++) {
					var dataObject = dataObjects[i] as Dictionary<string, object>;
					if(dataObject == null) {
						continue;
					}
					var adInfo = new PosterAdInfo();
					if(dataObject.ContainsKey("level")) {
						adInfo.level = int.Parse(dataObject["level"].ToString());
					}
					if(dataObject.ContainsKey("image_path")) {
						adInfo.image_path = dataObject["image_path"].ToString();
					}
					posterAdInfoList.Add(adInfo);
				}
			}
			if(posterAdInfoList != null && posterAdInfoList.Count > 0) {
				posterAdInfoTable = new Dictionary<int, PosterAdInfo>();
				for(int i = 0; i < posterAdInfoList.Count; i++) {
					// Keyed by level, so a later entry with the same level replaces an earlier
					// one.
					posterAdInfoTable[posterAdInfoList[i].level] = posterAdInfoList[i];
				}
			}
		}
		www.Dispose();
	}

	private IEnumerator DownloadPosterContent() {
		if(selectedPosterObjects == null || selectedPosterObjects.Count == 0) {
			yield break;
		}
		PosterAdInfo adInfo = GetPosterAdInfo(LevelInfoManager.GetCurrentLevel());
		if(adInfo == null) {
			yield break;
		}
		string url = adInfo.image_path + GameServerAPI.DummyUrlParam;
		WWW www = new WWW(url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			www.Dispose();
			yield break;
		}
		// Kept in the field so OnDestroy can release it; the same texture object is shared by the
		// selected posters.
		posterTexture = www.textureNonReadable;
		if(posterTexture != null && !WWWHelper.IsInvalidTexture(posterTexture)) {
			for(int i = 0; i < selectedPosterObjects.Count; i++) {
				selectedPosterObjects[i].SetContent(posterTexture);
			}
		}
		www.Dispose();
	}

	private PosterAdInfo GetPosterAdInfo(int level) {
		if(posterAdInfoTable == null) {
			return null;
		}
		PosterAdInfo result = null;
		posterAdInfoTable.TryGetValue(level, out result);
		return result;
	}

	[ContextMenu("Find Poster Objects")]
	public void FindPosterObjects() {
		// Editor helper that fills posterObjects with every active PosterObject in the loaded
		// scenes.
		posterObjects = Object.FindObjectsOfType<PosterObject>();
	}
}
