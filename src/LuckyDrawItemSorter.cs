using Garlalor.WarriorMonk;
using System.Collections.Generic;
using UnityEngine;

public class LuckyDrawItemSorter : IComparer<LuckyDrawItemConfig>
{
    public int Compare(LuckyDrawItemConfig srcItem, LuckyDrawItemConfig destItem)
    {
        return (Random.Range(0, 100) % 2 == 0) ? 1 : -1;
    }
}
