/*
 * Serializable id and name of a Facebook user; the picture texture is not serialized.
 */
using System;
using UnityEngine;

/// <summary>
/// Basic info of a Facebook user
/// </summary>
[Serializable]
public class FacebookUser
{
    public string id;
    public string name;

    [NonSerialized]
    public Texture pictureTexture;
}
