/*
 * Wraps one download or local load at a time as coroutines and exposes the outcome through the
 * text, texture and error properties. DownloadAndSaveData fetches a URL with WWW, keeps the
 * decoded result and writes the raw bytes under the persistent data path. LoadSavedData reads that
 * file back from the same relative directory and file name. isDone works as a busy flag: each
 * coroutine clears the old results when it starts and sets isDone back to true before it returns.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class DataDownloadTask
{
    public enum DataType
    {
        Text,
        Texture
    }

    /// <summary>
    /// Starts idle so that the first coroutine call is accepted.
    /// </summary>
    public DataDownloadTask()
    {
        this.isDone = true;
    }

    public bool isDone
    {
        get;
        private set;
    }

    public Texture2D texture
    {
        get;
        private set;
    }

    public string text
    {
        get;
        private set;
    }

    public string error
    {
        get;
        private set;
    }

    #region - Text & Texture downloading -

    public IEnumerator DownloadAndSaveData(string downloadUrl, string relativeDirectoryAtPersistentDataPath, string fileName, DataType dataType)
    {
        // Both coroutines share one set of result properties, so a call made during a run is
        // refused and leaves that run's results alone.
        if (this.isDone == false)
        {
            Debug.LogError("Cannot start another coroutine while the current one is not done yet.");
            yield break;
        }

        this.isDone = false;

        // Clears the previous run's results, so a failure leaves text and texture null rather than
        // stale.
        this.ResetData();

        WWW www = new WWW(downloadUrl);
        yield return www;

        // A non-null error ends the run here, and nothing is written to disk.
        this.error = www.error;

        if (this.error != null)
        {
            //follow WWW error rule.
            Debug.LogError(downloadUrl + " " + this.error);
            www.Dispose();
            this.isDone = true;
            yield break;
        }

        if (dataType == DataType.Text)
        {
            this.text = www.text;
        }
        else if (dataType == DataType.Texture)
        {
            this.texture = www.texture;
            // The texture name drops the extension, so "photo.png" becomes "photo".
            this.texture.name = Path.ChangeExtension(fileName, null);
        }

        //Save Cache
        string directory = PathHelper.Combine(Application.persistentDataPath, relativeDirectoryAtPersistentDataPath);
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
            Debug.Log("Create directory at " + directory);
        }
        string filePath = PathHelper.Combine(directory, fileName);

        // Writes the raw response bytes, not the decoded texture, so LoadSavedData can decode the
        // file again; an earlier file with the same name is overwritten.
        File.WriteAllBytes(filePath, www.bytes);
        Debug.Log("Save file at " + filePath);
        www.Dispose();

        this.isDone = true;
    }

    public IEnumerator LoadSavedData(string relativeDirectoryAtPersistentDataPath, string fileName, DataType dataType, int textureWidth, int textureHeight)
    {
        if (this.isDone == false)
        {
            Debug.LogError("Cannot start another coroutine while the current one is not done yet.");
            yield break;
        }

        this.isDone = false;

        this.ResetData();

        string directory = PathHelper.Combine(Application.persistentDataPath, relativeDirectoryAtPersistentDataPath);
        string filePath = PathHelper.Combine(directory, fileName);

        // A missing file is reported through error, the same property that WWW failures use.
        if (!File.Exists(filePath))
        {
            this.error = "The file path " + filePath + " does not exist.";
            Debug.LogError(this.error);
            this.isDone = true;
            yield break;
        }

        if (dataType == DataType.Text)
        {
            this.text = File.ReadAllText(filePath);
        }
        else if (dataType == DataType.Texture)
        {
            //Read the file into a byte array, feed the byte array into a texture, and then use LoadImage() to load the texture.
            byte[] dataBytes = File.ReadAllBytes(filePath);

            // LoadImage resizes the texture to the image's own size, so textureWidth and
            // textureHeight only matter until the bytes are decoded.
            this.texture = new Texture2D(textureWidth, textureHeight);
            this.texture.name = Path.ChangeExtension(fileName, null);
            this.texture.LoadImage(dataBytes);
        }

        this.isDone = true;
    }

    private void ResetData()
    {
        this.texture = null;
        this.text = null;
        this.error = null;
    }

    #endregion
}
