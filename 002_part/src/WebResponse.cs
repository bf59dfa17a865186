/*
 * Parses a JSON object with "success" and "data" keys into a success flag and a data string, using
 * MiniJSON.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

public class WebResponse
{
    public WebResponse()
    { }

    public WebResponse(bool success, string data)
    {
        this.success = success;
        this.data = data;
    }

    public bool success { get; private set; }

    public string data { get; private set; }

    public static WebResponse Parse(string outputText, bool allowInvalidResponse = true)
    {
        Dictionary<string, object> dataDict = Json.Deserialize(outputText) as Dictionary<string, object>;

        // Anything other than a JSON object with both keys is invalid. allowInvalidResponse
        // decides whether it becomes a success carrying the raw text or a failure with "Invalid
        // data".
        if (dataDict == null || (!dataDict.ContainsKey("success") || !dataDict.ContainsKey("data")))
        {
            if (allowInvalidResponse)
            {
                return new WebResponse(true, outputText);
            }
            return new WebResponse(false, "Invalid data");
        }

        bool success = (dataDict.ContainsKey("success") && Convert.ToBoolean(dataDict["success"]));
        // The data value is serialized back to JSON, so nested objects come out as JSON text.
        string data = (!dataDict.ContainsKey("data")) ? null : Json.Serialize(dataDict["data"]);
        return new WebResponse(success, data);
    }
}
