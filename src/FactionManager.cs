/*
 * Singleton giving each Faction its info by enum value, so factionInfos follows the enum's order.
 */
using System.Collections.Generic;
using UnityEngine;

public class FactionManager : MonoBehaviour
{
    public static FactionManager ins;

    // One per Faction, in the enum's order.
    public List<FactionInfo> factionInfos;

    private void Awake()
    {
        ins = this;
    }

    public FactionInfo GetFactionInfo(Faction _faction)
    {
        return factionInfos[(int)_faction];
    }
}
