using UnityEngine;

/// <summary>
/// Subclass of Thing that adds no members of its own.
/// </summary>
public class Installable : Thing
{
}
