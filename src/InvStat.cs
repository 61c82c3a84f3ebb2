/*
 * Holds one stat bonus as an identifier, a modifier and an amount, and turns it into either
 * display text or a share of a PlaneStatsModel. InvGameItem.CalculateStats fills in amount.
 * Description formats it with a sign and a localized template, and CaculateStatsModel sums a list
 * of stats into one model per identifier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InvStat is there to help adjust item stats. Will most likely be improved down the road as needs arise.
/// </summary>

[Serializable]
public class InvStat
{
    #region 初始值变量
    public enum Identifier
    {
        /// <summary>
        /// These numeric values matter: InvGameItem sorts stats by them, so they set the order of
        /// description lines.
        /// </summary>
        HeadStartPrice = 1,
        RevivalPrice = 2,
        MagnetTime = 3,
        TreasureMapTime = 4,
        X2Time = 5,
        ShieldTime = 6,
        GoldCoinPencentage = 7,
        ItemPencentage = 8,
        PlaneBaseSpeed = 9,
        PlaneBreak = 10,
        PlaneAcceleration = 11,
        MultiplyMeters = 12
    }

    /// <summary>
    /// How the stat values are applied is dependent on the modifier used on the item.
    /// </summary>

    public enum Modifier
    {
        Added = 0,
        PercentAdded
    }

    public Identifier id;
    public Modifier modifier;
    public float amount;
    #endregion

    #region 基本方法
    /// <summary>
    /// Returns the enum member's name, such as "X2Time".
    /// </summary>
    public static string GetName(Identifier id)
    {
        return id.ToString();
    }

    public string Description
    {
        get
        {
            // A zero amount has no text, which is how GetDescription skips stats that give no
            // bonus.
            if (amount == 0f)
            {
                return string.Empty;
            }

            // The doubled braces are escapes, so this yields "+{0}" or "-{0}": a format that puts
            // the sign ahead of the absolute value.
            string format = string.Format("{0}{{0}}", (amount > 0f ? "+" : "-"));

            string mod;
            switch (id)
            {
                case Identifier.GoldCoinPencentage:
                case Identifier.ItemPencentage:
                    // Percent stats use P0, so 0.05 becomes five percent with no decimals. Other
                    // stats print the plain absolute value, so -170 becomes 170 after the minus
                    // sign.
                    mod = (Mathf.Abs(amount)).ToString("P0");
                    break;
                default:
                    mod = Mathf.Abs(amount).ToString();
                    break;
            }
            // The localized text under "Item-" plus the identifier name, such as
            // "Item-RevivalPrice", receives the signed value, such as "-170", in its {0}.
            return string.Format(Localization.Localize("Item-" + id.ToString()), string.Format(format, mod));
        }
    }




    /// <summary>
    /// Adds each stat's amount into a fresh model, so several stats with the same identifier sum.
    /// MultiplyMeters has no case and is ignored, and a null list throws.
    /// </summary>
    public static PlaneStatsModel CaculateStatsModel(List<InvStat> stats)
    {
        PlaneStatsModel model = new PlaneStatsModel();
        for (int i = 0, imax = stats.Count; i < imax; ++i)
        {
            InvStat stat = stats[i];
            var amount = stat.amount;
            switch (stat.id)
            {
                case InvStat.Identifier.HeadStartPrice:
                    model.headStartPrice += amount;
                    break;
                case InvStat.Identifier.GoldCoinPencentage:
                    model.increaseGoldCoinPencentage += amount;
                    break;
                case InvStat.Identifier.ItemPencentage:
                    model.increaseItemPencentage += amount;
                    break;
                case InvStat.Identifier.MagnetTime:
                    model.increaseMagnetTime += amount;
                    break;
                case InvStat.Identifier.PlaneAcceleration:
                    model.increasePlaneAcceleration += amount;
                    break;
                case InvStat.Identifier.PlaneBaseSpeed:
                    model.increasePlaneBaseSpeed += amount;
                    break;
                case InvStat.Identifier.PlaneBreak:
                    model.increasePlaneBreak += amount;
                    break;
                case InvStat.Identifier.RevivalPrice:
                    model.revivalPrice += amount;
                    break;
                case InvStat.Identifier.ShieldTime:
                    model.increaseShieldTime += amount;
                    break;
                case InvStat.Identifier.TreasureMapTime:
                    model.increaseTreasureMapTime += amount;
                    break;
                case InvStat.Identifier.X2Time:
                    model.increaseX2Time += amount;
                    break;
            }
        }
        return model;
    } 
    #endregion
}
