/*
 * Holds the language value that SelectLangauge saves and applies.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
    public string language;    
}
