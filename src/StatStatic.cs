/*
 * Helpers over stat lists: find a stat by type, format its current value, and refresh an item's
 * stats from its level.
 */
using System.Collections.Generic;

public static class StatStatic
{
    public static StatS Get(List<StatS> _stats, StatType _type)
    {
        // Returns the first match, or null when nothing matches or the list is null.
        return _stats?.Find(x => x.t == _type);
    }

    public static string GetStatString(StatS _stat, int _decimals)
    {
        return _stat.t + " : " + _stat.c.ToString("F" + _decimals);
    }

    public static void InitStatSs(SlotItemS _siS)
    {
        _siS.ApplyLvAndCondition();
    }
}
