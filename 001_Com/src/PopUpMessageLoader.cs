using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Downloads the pop-up messages from the game server, starting on its first use, and selects the
/// first message not read yet. The check is synchronous: it reports a message only once the list,
/// and the selected message's image, have arrived, so a check made while they download returns
/// false and a later one finds the message.
/// </summary>
public static class PopUpMessageLoader
{
	/// <summary>
	/// A read message is remembered in PlayerPrefs under this prefix and its name, like the once-only
	/// game events.
	/// </summary>
	private const string ReadMessageKeyPrefix = "PopUpMessageRead_";

	public static PopUpMessageInfo selectedMessageInfo { get; private set; }
	/// <summary>
	/// Null when the message has no image or the image could not be downloaded.
	/// </summary>
	public static Texture2D selectedMessageInfoImageTexture { get; private set; }

	private static List<PopUpMessageInfo> messageInfoList;
	private static WWW messageInfoListRequest;
	private static WWW imageRequest;

	public static bool HasNewPopUpMessage()
	{
		UpdateLoading();
		return selectedMessageInfo != null && imageRequest == null && !IsMessageRead(selectedMessageInfo);
	}

	public static void MarkSelectedMessageAsRead()
	{
		if (selectedMessageInfo == null)
		{
			return;
		}
		PlayerPrefs.SetInt(ReadMessageKeyPrefix + selectedMessageInfo.name, 1);
	}

	private static bool IsMessageRead(PopUpMessageInfo messageInfo)
	{
		return PlayerPrefs.HasKey(ReadMessageKeyPrefix + messageInfo.name);
	}

	private static void UpdateLoading()
	{
		if (messageInfoList == null)
		{
			if (messageInfoListRequest == null)
			{
				messageInfoListRequest = new WWW(GameServerAPI.GetPopUpMessageInfoUrl());
			}
			if (!messageInfoListRequest.isDone)
			{
				return;
			}
			// On a network error the list stays null, so the next check downloads it again.
			if (string.IsNullOrEmpty(messageInfoListRequest.error))
			{
				messageInfoList = ParseMessageInfoList(messageInfoListRequest.text);
			}
			messageInfoListRequest.Dispose();
			messageInfoListRequest = null;
			if (messageInfoList == null)
			{
				return;
			}
		}

		// Once the selected message is read, the next unread one is selected.
		if (selectedMessageInfo == null || IsMessageRead(selectedMessageInfo))
		{
			SelectMessage();
		}

		if (imageRequest != null && imageRequest.isDone)
		{
			if (string.IsNullOrEmpty(imageRequest.error))
			{
				Texture2D texture = imageRequest.texture;
				if (!TextureUtility.IsInvalidWWWTexture(texture))
				{
					selectedMessageInfoImageTexture = texture;
				}
			}
			imageRequest.Dispose();
			imageRequest = null;
		}
	}

	private static void SelectMessage()
	{
		selectedMessageInfo = null;
		selectedMessageInfoImageTexture = null;
		if (imageRequest != null)
		{
			imageRequest.Dispose();
			imageRequest = null;
		}

		for (int i = 0; i < messageInfoList.Count; i++)
		{
			if (!IsMessageRead(messageInfoList[i]))
			{
				selectedMessageInfo = messageInfoList[i];
				break;
			}
		}

		if (selectedMessageInfo != null && !string.IsNullOrEmpty(selectedMessageInfo.image_url))
		{
			imageRequest = new WWW(selectedMessageInfo.image_url);
		}
	}

	/// <summary>
	/// The reply is one message object or an array of them; anything else gives null.
	/// </summary>
	private static List<PopUpMessageInfo> ParseMessageInfoList(string data)
	{
		object dataObject = Json.Deserialize(data);
		List<object> dataObjects = dataObject as List<object>;
		if (dataObjects == null)
		{
			if (!(dataObject is Dictionary<string, object>))
			{
				return null;
			}
			dataObjects = new List<object> { dataObject };
		}

		List<PopUpMessageInfo> messageInfos = new List<PopUpMessageInfo>();
		for (int i = 0; i < dataObjects.Count; i++)
		{
			var messageObject = dataObjects[i] as Dictionary<string, object>;
			if (messageObject == null)
			{
				continue;
			}
			var messageInfo = new PopUpMessageInfo();
			messageInfo.name = GetString(messageObject, "name");
			messageInfo.image_url = GetString(messageObject, "image_url");
			messageInfo.btn = GetString(messageObject, "btn");
			messageInfo.btn_text = GetString(messageObject, "btn_text");
			messageInfo.value = GetString(messageObject, "value");
			messageInfos.Add(messageInfo);
		}
		return messageInfos;
	}

	private static string GetString(Dictionary<string, object> dataObject, string key)
	{
		object value;
		if (dataObject.TryGetValue(key, out value) && value != null)
		{
			return value.ToString();
		}
		return null;
	}
}
