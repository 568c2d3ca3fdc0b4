/*
 * Serializable state of one item instance: level, slot position, mass, price, stats and socketed
 * paths, plus links to its prefab and owner that JSON skips. Duplicate copies the item through
 * JSON and restores the prefab link. ApplyLvAndCondition recomputes stat values from their rules
 * and the item's level.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class SlotItemS
{
    public string path;
    public int lv;
    public int uiSlotIdx = 1000;
    public float mass;
    public StatS price = new StatS();
    public List<StatS> stats = new List<StatS>();
    public List<ActorData> datas = new List<ActorData>();
    public List<string> socketeds = new List<string>();

    [JsonIgnore] public SlotItem p;
    [JsonIgnore] public Actor owner;

    // A broken item (no condition left) shows as disabled.
    [JsonIgnore] public bool canUse
    {
        get
        {
            var con = StatStatic.Get(stats, StatType.Condition);
            // An item without a Condition stat counts as usable.
            return con == null || con.c > 0;
        }
    }

    public SlotItemS Duplicate()
    {
        var siS = JsonConvert.DeserializeObject<SlotItemS>(JsonConvert.SerializeObject(this));
        // The owner is not copied, so a duplicate has no owner until one is set.
        siS.p = p;

        return siS;
    }

    // Values grow with lv from each stat's rule; a worn item hits weaker. CoolTime.c is a running timer and Condition is kept.
    public void ApplyLvAndCondition()
    {
        var con = StatStatic.Get(stats, StatType.Condition);

        for (int i = 0; i < stats.Count; i++)
        {
            var stat = stats[i];

            // Stats without a rule keep their values, and Condition is skipped so that wear is not
            // reset.
            if (stat.r == null || stat == con) { continue; }

            stat.m = stat.r.i + stat.r.perLv * lv;

            switch (stat.t)
            {
                case StatType.CoolTime:
                    break;
                case StatType.Power:
                    // Power scales with the remaining condition; for example, m 20 with condition
                    // 30 of 60 gives c 10.
                    stat.c = con == null ? stat.m : stat.m * con.c / con.m;
                    break;
                default:
                    stat.c = stat.m;
                    break;
            }
        }
    }
}
