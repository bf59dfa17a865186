/*
 * Upgrade cost curve: baseCost plus levelCoefficient times level to the power levelExponent,
 * rounded to an integer and then to the nearest multiple of nearestRoundNumber.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeInfo {
    public int limit;
    public float baseCost;
    public float levelCoefficient;
    public float levelExponent;
    public int baseLevel = 1;
    public int nearestRoundNumber = 50;

    public int GetCostForLevel(int level) {
        return GetCostForLevel(level, baseCost, levelCoefficient, levelExponent, nearestRoundNumber);
    }

    public static int GetCostForLevel(int level, float baseCost, float levelCoefficient, float levelExponent, int nearestRoundNumber) {
        int cost = Mathf.RoundToInt(baseCost + levelCoefficient * Mathf.Pow(level, levelExponent));
        // For example, with base 120, coefficient 30, exponent 2 and level 3, the cost is 120 +
        // 270 = 390; 390 / 50 = 7.8, which rounds to 8, giving 400.
        cost = Mathf.RoundToInt((float)cost / nearestRoundNumber) * nearestRoundNumber;
        return cost;
    }
}
