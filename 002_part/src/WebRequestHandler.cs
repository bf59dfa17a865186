/*
 * Runs one web request at a time through WWW: a GET, or a POST when form data is given. The
 * outcome goes to optional per-call callbacks and then to the matching event. Start polls the www
 * field each frame. Stop disposes the request and nulls that field, which ends the poll with no
 * handler called.
 */
using System.Collections;
using UnityEngine;
using System;

public class WebRequestHandler
{
    /// <summary>
    /// When true, WebResponse.Parse treats a body without the expected JSON shape as a success
    /// whose data is the raw text.
    /// </summary>
    public bool allowInvalidResponse = false;

    private WWW www;
    public string url { get; private set; }

    public WebRequestHandler(string url)
    {
        this.url = url;
    }

    public WebRequestHandler(string url, bool allowInvalidResponse)
        : this(url)
    {
        this.allowInvalidResponse = allowInvalidResponse;
    }

    #region - Functions -

    public IEnumerator Start(WWWForm postData, Action<string> requestSucceededHandler = null, Action<string> requestFailedHandler = null)
    {
        // A call made while a request is still running returns at once and leaves that request
        // untouched.
        if (this.IsProcessing())
        {
            yield break;
        }

        if (postData != null)
        {
            this.www = new WWW(this.url, postData);
        }
        else
        {
            this.www = new WWW(this.url);
        }

        while (true)
        {
            // Null here means Stop ran during the wait, so the coroutine ends without reporting
            // anything.
            if (this.www == null)
            {
                yield break;
            }

            if (this.www.isDone)
            {
                break;
            }
            yield return null;
        }

        // This request's own WWW: a handler may Stop it or start the next request.
        WWW www = this.www;
        string error = www.error;
        if (!String.IsNullOrEmpty(error))
        {
            if (requestFailedHandler != null)
            {
                requestFailedHandler(error);
            }
            this.OnRequestFailed(error);
        }
        else
        {
            // Reached only on a transport success; the parsed success flag then decides which
            // handlers get the data.
            WebResponse response = WebResponse.Parse(www.text, this.allowInvalidResponse);
            if (!response.success)
            {
                if (requestFailedHandler != null)
                {
                    requestFailedHandler(response.data);
                }
                this.OnRequestFailed(response.data);
            }
            else
            {
                if (requestSucceededHandler != null)
                {
                    requestSucceededHandler(response.data);
                }
                this.OnRequestSucceeded(response.data);
            }
        }

        www.Dispose();
        // A handler may already have started a new request, so the field is cleared only if it
        // still holds this one.
        if (this.www == www)
        {
            this.www = null;
        }
    }

    public void Stop()
    {
        if (this.www != null)
        {
            this.www.Dispose();
            this.www = null;
        }
    }

    public bool IsProcessing()
    {
        return (this.www != null && !this.www.isDone);
    }

    public float GetDownloadProgress()
    {
        if (this.IsProcessing() && this.www != null)
        {
            return this.www.progress;
        }
        return 0;
    }

    public float GetUploadProgress()
    {
        if (this.IsProcessing() && this.www != null)
        {
            return this.www.uploadProgress;
        }
        return 0;
    }

    #endregion

    #region - Events -
    public event Action<string> RequestFailedEvent;
    public event Action<string> RequestSucceededEvent;

    private void OnRequestFailed(string data) { if (RequestFailedEvent != null) { RequestFailedEvent(data); } }
    private void OnRequestSucceeded(string data) { if (RequestSucceededEvent != null) { RequestSucceededEvent(data); } }
    #endregion

}
