using UnityEngine;

/// <summary>
/// Subclass of Interactable that adds no members of its own.
/// </summary>
public class Harvestable : Interactable
{
}
