/*
 * Ad provider choices; Unity is value 0, the default of unset fields.
 */
using UnityEngine;

public enum MobileAdsProvider
{
    Unity,
    Chartboost,
    Google
}
