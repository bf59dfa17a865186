/*
 * Serializable pop-up message data: name, image URL, button kind, button text and value, plus
 * three button-kind constants.
 */
using MiniJSON;

[System.Serializable]
public class PopUpMessageInfo
{
	public const string ButtonType_Close = "close";
	public const string ButtonType_Store = "store";
	public const string ButtonType_Update = "update";


	public string name;
	public string image_url;
	public string btn;
	public string btn_text;
	public string value;
}
