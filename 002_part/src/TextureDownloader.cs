using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lookup order is the in-memory cache by name, then the web, then the saved file. The web is
/// skipped when offline or when this name was already downloaded by this component.
/// </summary>
public class TextureDownloader : MonoBehaviour
{
    public delegate void DownloadResultDelegate(string error);

    /// <summary>
    /// Maximum number of cached textures. When it is full, the oldest entry is evicted first.
    /// </summary>
    public int cacheSize = 10;

    private List<Texture2D> cachedTextures = new List<Texture2D>();
    /// <summary>
    /// Names downloaded successfully in this component's lifetime. After eviction these reload from
    /// disk instead of the web.
    /// </summary>
    private List<string> downloadedTextureNames = new List<string>();
    private List<Renderer> textureAssignRenderer = new List<Renderer>();
    private List<DataDownloadTask> runningDownloadTasks = new List<DataDownloadTask>();

    public void StartDownloadTexture(Renderer renderer, string downloadUrl, string relativeDirectoryAtPersistentDataPath, string fileName, string textureName, int textureWidth, int textureHeight, DownloadResultDelegate downloadCompletedAction)
    {
        this.StartCoroutine(this.DownloadingTexture(renderer, downloadUrl, relativeDirectoryAtPersistentDataPath, fileName, textureName, textureWidth, textureHeight, downloadCompletedAction));
    }

    private IEnumerator DownloadingTexture(Renderer renderer, string downloadUrl, string relativeDirectoryAtPersistentDataPath, string fileName, string textureName, int textureWidth, int textureHeight, DownloadResultDelegate downloadCompletedAction)
    {
        string error = null;
        Texture2D requestedTexture = null;

        //Search from cache
        requestedTexture = this.GetCachedTexture(textureName);

        //Download from web
        if (requestedTexture == null)
        {
            DataDownloadTask dataDownloadTask = new DataDownloadTask();
            this.runningDownloadTasks.Add(dataDownloadTask);

            //Check Internet connection to distinguish download from web or load from local 
            bool needToDownloadFromWeb = !this.downloadedTextureNames.Contains(textureName) && this.IsInternetConnectionAvailable();
            if (needToDownloadFromWeb)
            {
                yield return this.StartCoroutine(dataDownloadTask.DownloadAndSaveData(downloadUrl, relativeDirectoryAtPersistentDataPath, fileName, DataDownloadTask.DataType.Texture));
                if (dataDownloadTask.error == null)
                {
                    this.downloadedTextureNames.Add(textureName);
                }
            }

            // Falls back to the saved file when offline, when the name was already downloaded, or
            // when the download produced no texture. A copy saved by an earlier run may still be
            // there.
            if (!needToDownloadFromWeb || dataDownloadTask.texture == null) //when no internet connection or download failed
            {
                yield return this.StartCoroutine(dataDownloadTask.LoadSavedData(relativeDirectoryAtPersistentDataPath, fileName, DataDownloadTask.DataType.Texture, textureWidth, textureHeight));
            }

            error = dataDownloadTask.error;
            if (dataDownloadTask.texture != null)
            {
                // Any texture clears the error. If the web fails but the disk copy loads, the
                // callback receives null.
                error = null;
                requestedTexture = dataDownloadTask.texture;
                // The texture is renamed to textureName because cache lookups match on that name,
                // not on the file name.
                requestedTexture.name = textureName;
                this.CacheTexture(requestedTexture);
            }
            this.runningDownloadTasks.Remove(dataDownloadTask);
        }
        else
        {
            Debug.Log("Found the cache of " + textureName);
        }

        //Assign to renderer
        if (requestedTexture != null)
        {
            //temporary fix: remove old texture
            Texture2D oldTexture = renderer.material.mainTexture as Texture2D;
            // Only uncached textures are destroyed, since a cached one may still be shown by other
            // renderers.
            if (oldTexture != null && !this.cachedTextures.Contains(oldTexture))
            {
                Destroy(oldTexture);
            }

            renderer.material.mainTexture = requestedTexture;

            if (!this.textureAssignRenderer.Contains(renderer))
            {
                this.textureAssignRenderer.Add(renderer);
            }
        }

        if (downloadCompletedAction != null)
        {
            // The callback runs whether or not a texture was obtained.
            downloadCompletedAction(error);
        }
    }

    /// <summary>
    /// Immediately stop all download coroutines.
    /// </summary>
    public void StopAllDownloads()
    {
        // Nested task coroutines stop as well and never reset isDone. Each request creates a new
        // task, so none of these is reused.
        this.StopAllCoroutines();
        this.runningDownloadTasks.Clear();
    }

    #region - Texture Cache -

    /// <summary>
    /// Cache the texture. Remove the earliest texture if the cache exceeds the limit and the texture is not used.
    /// </summary>
    private void CacheTexture(Texture2D texture)
    {
        //Remove the eariest texture if the cache exceeds the limit.
        if (this.cachedTextures.Count >= this.cacheSize)
        {
            // Eviction is first-in first-out. The entry leaves the list even while in use, but it
            // is destroyed only when no tracked renderer shows it.
            Texture2D oldestTexture = this.cachedTextures[0];
            this.cachedTextures.RemoveAt(0);
            //Not destroy but destroy only when the texture is not used.
            if (this.IsTextureUnused(oldestTexture))
            {
                Destroy(oldestTexture);
            }
        }

        //Cache the assigned texture if the cache is not full.
        if (this.cachedTextures.Count < this.cacheSize && !this.cachedTextures.Contains(texture))
        {
            // Names must be unique because GetCachedTexture returns the first match.
            bool isDuplicated = this.GetCachedTexture(texture.name) != null; //Give up to cache if the name is the same. (Not sure what could happen if caching the assigned texture of the same name.)
            if (isDuplicated)
            {
                Debug.LogError("The cache already contains a texture named " + texture.name);
            }
            else
            {
                this.cachedTextures.Add(texture); //Cache it
            }
        }

        Debug.Log("Cached textures count: " + this.cachedTextures.Count);
    }

    /// <summary>
    /// Find the texture in the assigned texture cache.
    /// </summary>
    private Texture2D GetCachedTexture(string textureName)
    {
        foreach (Texture2D texture in cachedTextures)
        {
            if (texture.name == textureName)
            {
                return texture;
            }
        }
        return null;
    }

    /// <summary>
    /// Tell whether the texture is not used by any renderers.
    /// </summary>
    private bool IsTextureUnused(Texture2D texture)
    {
        foreach (Renderer renderer in textureAssignRenderer)
        {
            // Destroyed renderers compare equal to null in Unity and are skipped here.
            if (renderer != null && renderer.material.mainTexture == texture)
            {
                return false;
            }
        }
        return true;
    }

    #endregion

    private bool IsInternetConnectionAvailable()
    {
        // Reachability only tells whether a network route exists, not whether a server answers.
        return (Application.internetReachability == NetworkReachability.NotReachable) ? false : true;
    }
}
