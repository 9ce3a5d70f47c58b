/*
 * Shows one treasure slot: an icon chosen by treasure type, and a label holding either the count
 * or the treasure's name.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class TreasureWidget : MonoBehaviour
{
    public AnimationDelay AnimDelay;
    public UILabel Count;
    public UISprite Icon;

    public void FillData(TreasureBoxAlgorithm.TreasureType treasureType, int treasureCount)
    {
        // A count of 1 or less shows the type's name instead of a number; for example, 3 shows
        // "3", while 1 shows the name.
        Count.text = treasureCount > 1 ? treasureCount.ToString() : GetTreasureName(treasureType);
        Icon.spriteName = GetTreasureIcon(treasureType);
    }

    public static string GetTreasureName(TreasureBoxAlgorithm.TreasureType treasureType)
    {
        // Covers only Life, AutoAim, Aoe and Coin; any other value throws
        // ArgumentOutOfRangeException, and FillData passes it on.
        switch (treasureType)
        {
            case TreasureBoxAlgorithm.TreasureType.Life:
                return "复活";
            case TreasureBoxAlgorithm.TreasureType.AutoAim:
                return "自动瞄准";
            case TreasureBoxAlgorithm.TreasureType.Aoe:
                return "必杀";
            case TreasureBoxAlgorithm.TreasureType.Coin:
                return "金币";
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }
    }

    /// <summary>
    /// Gives the sprite name FillData shows for each type, with the same four cases and the same
    /// exception.
    /// </summary>
    public static string GetTreasureIcon(TreasureBoxAlgorithm.TreasureType type)
    {
        switch (type)
        {
            case TreasureBoxAlgorithm.TreasureType.Life:
                return "Sth2";
            case TreasureBoxAlgorithm.TreasureType.AutoAim:
                return "Sth4";
            case TreasureBoxAlgorithm.TreasureType.Aoe:
                return "Sth1";
            case TreasureBoxAlgorithm.TreasureType.Coin:
                return "Sth3";
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }
}
