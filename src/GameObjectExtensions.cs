/*
 * GetActive returns activeInHierarchy, so an inactive parent makes it false.
 */
using UnityEngine;

/// <summary>Contains GameObject-related extension methods.</summary>
public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}
