/*
 * Inspector entry that Container turns into a runtime item when it is not network-synced.
 */
using UnityEngine;

[System.Serializable]
public class ThingInfo
{
    public Thing thing;
    public int lv;
    public int quantity;
    public int quantityDivide = 1;
}
