/*
 * Serializable holder for a single achievement identifier.
 */
using System;

[Serializable]
public class FacebookAchievement
{
    public string id;
}
