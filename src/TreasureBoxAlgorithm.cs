/*
 * Decides whether a win drops a treasure box and what the box holds, using weighted random draws
 * over the cumulative bounds in the table.
 */
using UnityEngine;
using System;

public static class TreasureBoxAlgorithm
{
    /// <summary>
    /// These are cumulative upper bounds, and the last one is the total range. A draw in 0–8399
    /// gives Life for 0–99, AutoAim for 100–499, Aoe for 500–999 and Coin for 1000–8399.
    /// </summary>
    static readonly int[] PrimeTreasureBoxProperty = {100, 500, 1000, 8400};

    private static int PrimeTreasureBoxTotalProperty
    {
        get { return PrimeTreasureBoxProperty[PrimeTreasureBoxProperty.Length - 1]; }
    }

    public enum TreasureType
    {
        Life,
        AutoAim,
        Aoe,
        Coin,
    }

    static TreasureType GetTreasureBoxType()
    {
        int value = UnityEngine.Random.Range(0, PrimeTreasureBoxTotalProperty);
        if (value >= 0 && value < PrimeTreasureBoxProperty[0])
        {
            return TreasureType.Life;
        }
        else if (value >= PrimeTreasureBoxProperty[0] && value < PrimeTreasureBoxProperty[1])
        {
            return TreasureType.AutoAim;
        }
        else if (value >= PrimeTreasureBoxProperty[1] && value < PrimeTreasureBoxProperty[2])
        {
            return TreasureType.Aoe;
        }
        else
        {
            return TreasureType.Coin;
        }
    }

    static int GetTreasureBoxQuantityCount(TreasureType type)
    {
        switch (type)
        {
            case TreasureType.Life:
                {
                    return 1;
                }

            case TreasureType.AutoAim:
                {
                    return 1;
                }
            case TreasureType.Aoe:
                {
                    return 1;
                }

            case TreasureType.Coin:
                {
                    // The integer overload excludes its maximum, so coins are 500–1999 about 65%
                    // of the time, 2000–3999 about 25% and 4000–9999 otherwise.
                    float value = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (value < 0.65)
                    {
                        return UnityEngine.Random.Range(500, 2000);
                    }
                    else if (value < 0.90)
                    {
                        return UnityEngine.Random.Range(2000, 4000);
                    }
                    else
                    {
                        return UnityEngine.Random.Range(4000, 10000);
                    }
                }

            default:
                throw new ArgumentOutOfRangeException("type" + type);
        }
    }

    public static bool DropTreasureBox(int winTimes)
    {
        // These win counts always drop a box; any other count has a 5% chance.
        if (winTimes == 3 || winTimes == 6 || winTimes == 10 || winTimes == 15)
        {
            return true;
        }

        float value = UnityEngine.Random.Range(0.0f, 1.0f);

        if (value < 0.05f)
        {
            return true;
        }
        return false;
    }

    public static void OpenTreasureBox(out TreasureType treasureType, out int treasureCount)
    {
        // The type is drawn first because the count depends on it; only Coin gives more than one.
        treasureType = GetTreasureBoxType();
        treasureCount = GetTreasureBoxQuantityCount(treasureType);
    }
}
