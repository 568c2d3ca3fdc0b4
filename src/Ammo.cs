/*
 * A Thing subtype carrying a Shot that WeaponBase copies into its own p_shot.
 */
using UnityEngine;

public class Ammo : Thing
{
    public Shot p_shot;
}
