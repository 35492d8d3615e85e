/*
 * Orders lucky-draw items pseudo-randomly by comparing their hash codes XORed with a seed.
 */
using Garlalor.WarriorMonk;
using System.Collections.Generic;
using UnityEngine;

public class LuckyDrawItemSorter : IComparer<LuckyDrawItemConfig>
{
    /// <summary>
    /// Chosen once per sorter instance, so one sorter gives a fixed order while a new sorter
    /// usually gives another.
    /// </summary>
    private readonly int _seed = Random.Range(0, int.MaxValue);

    public int Compare(LuckyDrawItemConfig srcItem, LuckyDrawItemConfig destItem)
    {
        return (srcItem.GetHashCode() ^ _seed).CompareTo(destItem.GetHashCode() ^ _seed);
    }
}
