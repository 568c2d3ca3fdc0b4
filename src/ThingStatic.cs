/*
 * List extension helpers: one sums item mass through ActorStatic.GetMass, the other checks that
 * every item in one list has a match with the same p and lv in another.
 */
using System.Collections.Generic;

public static class ThingStatic
{
    public static float GetTotalMass(this List<SlotItemS> thingSs)
    {
        var mass = 0f;

        for (int i = 0; i < thingSs.Count; i++)
        {
            mass += ActorStatic.GetMass(thingSs[i]);
        }

        return mass;
    }

    /// <summary>
    /// An empty source list returns true. Matching is by p and lv, and a single match can satisfy
    /// several entries.
    /// </summary>
    public static bool IsContaineBy(this List<SlotItemS> pickupSs, List<SlotItemS> _pickupSs)
    {
        for (int i = 0; i < pickupSs.Count; i ++)
        {
            var pickupS = pickupSs[i];
            var find = _pickupSs.Exists(x => x.p == pickupS.p && x.lv == pickupS.lv);

            if (!find)
            {
                return false;
            }
        }

        return true;
    }
}
