/*
 * Draws two on-screen buttons that sync the local achievement list with this app's Facebook Graph
 * API achievements endpoint. Submit posts one registration request per achievement, each naming a
 * hosted page built from the achievement id. Fetch downloads the app's registered achievements,
 * copies each Facebook id onto the local entry whose name equals the returned title, and then
 * saves the list. Both coroutines reload the list from AchievementManager first and send
 * accessToken with their requests.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using Facebook.Unity.Settings;
using MiniJSON;

public class FacebookAchievementsAPIPanel : MonoBehaviour
{
	private const string AchievementUrlFormat = "http://game-server.example/achievements/achievement_{0}.html";

	public string accessToken;

	void OnGUI()
	{
		if(GUILayout.Button("Submit"))
		{
			StartCoroutine(SubmitFacebookAchievements());
		}

		if(GUILayout.Button("Fetch"))
		{
			StartCoroutine(FetchFacebookAchievements());
		}
	}

	IEnumerator SubmitFacebookAchievements()
	{
		AchievementManager.LoadAchievementDataList();
		var achievementDataList = AchievementManager.achievementDataList;

		foreach(var achievementData in achievementDataList)
		{
			Debug.Log("Submit: " + achievementData.id);

			string achievementUrl = string.Format(AchievementUrlFormat, achievementData.id);
			string url = string.Format("https://graph.facebook.com/v2.8/{0}/achievements", FacebookSettings.AppId);

			Debug.Log(achievementUrl);

			WWWForm form = new WWWForm();
			form.AddField("access_token", accessToken);
			form.AddField("achievement", achievementUrl);

			// Requests run one at a time: the coroutine waits for each response before it posts
			// the next, and a failed request is logged and skipped.
			using (WWW www = new WWW(url, form))
			{
				yield return www;

				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
				}
				else
				{
					Debug.Log(www.text);
				}
			}
		}

		Debug.Log("Submission finished.");
	}

	IEnumerator FetchFacebookAchievements()
	{
		AchievementManager.LoadAchievementDataList();
		var achievementDataList = AchievementManager.achievementDataList;

		string url = string.Format("https://graph.facebook.com/v2.8/{0}/achievements?limit=100&access_token={1}", FacebookSettings.AppId, accessToken);

		using (WWW www = new WWW(url))
		{
			yield return www;

			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning(www.error);
			}
			else
			{
				Debug.Log(www.text);

				var data = Json.Deserialize(www.text) as Dictionary<string, object>;
				var dataObjects = data["data"] as List<object>;
				foreach(Dictionary<string, object> dataObject in dataObjects)
				{
					var title = dataObject["title"].ToString();
					var facebookId = dataObject["id"].ToString();
					foreach(AchievementData achievementData in achievementDataList)
					{
						// Matching uses the exact name against the title. Titles with no local
						// match are ignored, and the first matching entry wins.
						if(achievementData.name == title)
						{
							achievementData.facebookId = facebookId;
							break;
						}
					}
				}
			}
		}

		AchievementManager.SaveAchievementDataList();
	}
}
