/*
 * Texture and URL helpers: null or 8-by-8 textures count as invalid, and escaped URLs use %20 for
 * spaces.
 */
using System;
using UnityEngine;

public static class WWWHelper
{
    public static bool IsInvalidTexture(Texture2D texture)
    {
        return (texture == null || (texture.width == 8 && texture.height == 8));
    }

    public static string EscapeURL(string url)
    {
        string newUrl = WWW.EscapeURL(url);
        newUrl = newUrl.Replace("+", "%20");
        return newUrl;
    }
}
