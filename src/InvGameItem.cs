/*
 * Represents one owned item instance as an ID into the item database plus a quality level, and
 * looks up the shared base data lazily. CalculateStats copies the base item's stat list, sorts it
 * by identifier, drops duplicates and overwrites each amount from a fixed table keyed by stat and
 * quality. GetDescription turns that result into localized text lines through InvStat.Description.
 * Equality compares ID and quality against either another item or a PlanePartModel, so the two
 * types can be matched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inventory system revolves around items, which represent instances of the usable items.
/// Instances are not as heavy as full-blown objects since they all share the same item information.
/// </summary>

[Serializable]
public class InvGameItem
{
    /// <summary>
    /// Item quality enum lists all available item qualities. Think item rarities.
    /// </summary>
    #region 初始值变量
    public enum Quality
    {
        /// <summary>
        /// Quality runs from White up to Purple, and every bonus table in CalculateStats grows in
        /// that order. _LastDoNotUse has no case in those tables, so an item with it gets 0 for
        /// every stat.
        /// </summary>
        White,
        Green,
        Blue,
        Purple,
        _LastDoNotUse
    }

    /// <summary>
    /// Item unique ID. Items with the same ID will stack.
    /// </summary>

    [SerializeField] int mBaseItemID = 0;

    public int itemLevel = 1;

    /// <summary>
    /// Holds the count shifted left by eight bits and is read through ItemNum. Its starting value
    /// of 1 reads back through ItemNum as 0, since 1 &gt;&gt; 8 is 0.
    /// </summary>
    int itemNum = 1;
    #endregion

    #region 附加变量
    /// <summary>
    /// Chooses which column of the bonus tables in CalculateStats applies, and also takes part in
    /// equality.
    /// </summary>
    public Quality quality;

    InvBaseItem mBaseItem;
    #endregion

    #region 基本方法
    /// <summary>
    /// The base item is left unset here and is looked up by ID on the first access to baseItem.
    /// </summary>
    public InvGameItem(int id)
    {
        mBaseItemID = id;
    }

    /// <summary>
    /// Supplying the base item up front skips the database lookup. It is not checked against id.
    /// </summary>
    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    /// <summary>
    /// Stores value &lt;&lt; 8 and returns itemNum &gt;&gt; 8, so 5 is stored as 1280 and read back
    /// as 5. Counts of 2^23 or more overflow in the shift and do not come back intact.
    /// </summary>
    public int ItemNum
    {
        set { itemNum = value << 8; }
        get { return itemNum >> 8; }
    }

    /// <summary>
    /// Each item has a unique ID.
    /// </summary>
    public int baseItemID { get { return mBaseItemID; } }

    /// <summary>
    /// Base item that contains constant values.
    /// </summary>
    public InvBaseItem baseItem
    {
        // Looks up InvDatabase once and caches the result. A lookup that returns null is not
        // cached, so later reads try again.
        get
        {
            if (mBaseItem == null)
            {
                mBaseItem = InvDatabase.FindByID(baseItemID);
            }
            return mBaseItem;
        }
    }

    /// <summary>
    /// Convenience function that returns the full name of the item, prefixed with its quality.
    /// </summary>
    public string name
    {
        get
        {
            // Null when the ID has no base item. Otherwise quality Green gives "Green " followed
            // by the base item's name.
            if (baseItem == null) return null;
            return quality.ToString() + " " + baseItem.name;
        }
    }

    public float statMultiplier
    {
        get
        {
            // Always 1 as written; quality does not change it.
            return 1f;
        }
    }


    public Color color
    {
        get
        {
            // Always white, whatever the quality.
            return Color.white;
        }
    }

    /// <summary>
    /// Returns a simple list filled with the item's stats.
    /// </summary>
    public List<InvStat> CalculateStats()
    {
        // Returned empty when no base item is found.
        List<InvStat> stats = new List<InvStat>();

        if (baseItem != null)
        {
            // From here the method works on copies of the base item's stats, so sorting, trimming
            // and rewriting amounts leave the shared base data and earlier results as they are.
            foreach (InvStat s in baseItem.stats) stats.Add(new InvStat { id = s.id, modifier = s.modifier, amount = s.amount });
            // Sorts ascending by identifier value, HeadStartPrice (1) through MultiplyMeters (12),
            // so equal identifiers become neighbours for the next loop.
            stats.Sort(delegate(InvStat x, InvStat y) { return (int)x.id - (int)y.id; });
            // Walks backwards so a removal does not shift entries that are still to be checked.
            // For ids [3,3,5], it compares index 1 with 2 (they differ), then 0 with 1 (equal) and
            // removes index 0, leaving one stat per identifier.
            for (int i = stats.Count - 2; i >= 0; i--)
            {
                if (stats[i].id == stats[i + 1].id)
                {
                    stats.Remove(stats[i]);
                }
            }

            // Each remaining stat's amount is overwritten from the tables below. A quality with no
            // case leaves 0.
            for (int i = 0, imax = stats.Count; i < imax; ++i)
            {
                float amount = 0f;
                switch (stats[i].id)
                {
                    // Percent stats are stored as fractions: Purple's 0.1 is shown by
                    // InvStat.Description as ten percent.
                    case InvStat.Identifier.GoldCoinPencentage:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0.02f;
                                break;
                            case Quality.Green:
                                amount = 0.04f;
                                break;
                            case Quality.Blue:
                                amount = 0.06f;
                                break;
                            case Quality.Purple:
                                amount = 0.1f;
                                break;
                        }
                        break;

                    // Negative amounts lower a price. A Blue item gives -100, which
                    // CaculateStatsModel adds into headStartPrice.
                    case InvStat.Identifier.HeadStartPrice:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = -50;
                                break;
                            case Quality.Green:
                                amount = -70;
                                break;
                            case Quality.Blue:
                                amount = -100;
                                break;
                            case Quality.Purple:
                                amount = -150;
                                break;
                        }
                        break;
                    // Runs from 0.01 at White to 0.05 at Purple and is also shown as a whole
                    // percentage.
                    case InvStat.Identifier.ItemPencentage:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0.01f;
                                break;
                            case Quality.Green:
                                amount = 0.02f;
                                break;
                            case Quality.Blue:
                                amount = 0.03f;
                                break;
                            case Quality.Purple:
                                amount = 0.05f;
                                break;
                        }
                        break;
                    // Time bonuses give nothing at White and rise by 1 per quality up to 3 at
                    // Purple. ShieldTime, TreasureMapTime and X2Time below use the same steps.
                    case InvStat.Identifier.MagnetTime:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = 1;
                                break;
                            case Quality.Blue:
                                amount = 2;
                                break;
                            case Quality.Purple:
                                amount = 3;
                                break;
                        }
                        break;
                    // Every quality gives 0 here, so this stat never yields a description line,
                    // and CaculateStatsModel has no case for it.
                    case InvStat.Identifier.MultiplyMeters:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = 0;
                                break;
                            case Quality.Blue:
                                amount = 0;
                                break;
                            case Quality.Purple:
                                amount = 0;
                                break;
                        }
                        break;
                    // PlaneAcceleration and PlaneBreak get negative amounts that grow with
                    // quality, while PlaneBaseSpeed gets the matching positive ones. All three are
                    // 0 at White.
                    case InvStat.Identifier.PlaneAcceleration:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = -0.5f;
                                break;
                            case Quality.Blue:
                                amount = -1;
                                break;
                            case Quality.Purple:
                                amount = -1.5f;
                                break;
                        }
                        break;
                    case InvStat.Identifier.PlaneBaseSpeed:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = 0.5f;
                                break;
                            case Quality.Blue:
                                amount = 1;
                                break;
                            case Quality.Purple:
                                amount = 1.5f;
                                break;
                        }
                        break;
                    case InvStat.Identifier.PlaneBreak:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = -0.5f;
                                break;
                            case Quality.Blue:
                                amount = -1;
                                break;
                            case Quality.Purple:
                                amount = -1.5f;
                                break;
                        }
                        break;
                    // The largest price cut in the tables, running from -50 at White to -250 at
                    // Purple.
                    case InvStat.Identifier.RevivalPrice:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = -50;
                                break;
                            case Quality.Green:
                                amount = -100;
                                break;
                            case Quality.Blue:
                                amount = -170;
                                break;
                            case Quality.Purple:
                                amount = -250;
                                break;
                        }
                        break;
                    case InvStat.Identifier.ShieldTime:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = 1;
                                break;
                            case Quality.Blue:
                                amount = 2;
                                break;
                            case Quality.Purple:
                                amount = 3;
                                break;
                        }
                        break;
                    case InvStat.Identifier.TreasureMapTime:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = 1;
                                break;
                            case Quality.Blue:
                                amount = 2;
                                break;
                            case Quality.Purple:
                                amount = 3;
                                break;
                        }
                        break;
                    case InvStat.Identifier.X2Time:
                        switch (quality)
                        {
                            case Quality.White:
                                amount = 0;
                                break;
                            case Quality.Green:
                                amount = 1;
                                break;
                            case Quality.Blue:
                                amount = 2;
                                break;
                            case Quality.Purple:
                                amount = 3;
                                break;
                        }
                        break;
                }
                // Writes into the copied stat, so the returned list carries the quality-specific
                // values.
                stats[i].amount = amount;
            }
        }

        return stats;
    }

    /// <summary>
    /// Builds one line per stat with a nonzero amount, because Description returns an empty string
    /// for 0. A White item with GoldCoinPencentage (0.02) and MagnetTime (0) yields only the
    /// gold-coin line. With no lines it returns an empty string.
    /// </summary>
    public string GetDescription()
    {
        List<InvStat> stats = CalculateStats();
        List<string> str = new List<string>();
        foreach (InvStat stat in stats)
        {
            if (!string.IsNullOrEmpty(stat.Description))
            {
                str.Add(stat.Description);
            }
        }

        return string.Join("\n", str.ToArray());
    }
    #endregion

    #region Equals覆写方法

    public override bool Equals(object obj)
    {
        var item = obj as InvGameItem;
        if (item != null)
        {
            // Two items are equal when base ID and quality match, whatever their level or count.
            return item.baseItemID == this.baseItemID && item.quality == this.quality;
        }

        // Lets an item compare equal to a PlanePartModel whose partID and quanlty match its own ID
        // and quality.
        PlanePartModel planeItem = obj as PlanePartModel;
        if (planeItem != null)
        {
            return planeItem.partID == this.baseItemID && planeItem.quanlty == this.quality;
        }


        // Anything else falls back to object equality, which compares references.
        return base.Equals(obj);
    }

    // Equal items (same base ID and quality) give the same hash.
    public override int GetHashCode()
    {
        return baseItemID * 4 + (int)quality;
    }

    #endregion
}
