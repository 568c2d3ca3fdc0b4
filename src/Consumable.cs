/*
 * A Thing subtype that adds no members of its own.
 */
using UnityEngine;
using Newtonsoft.Json;

public class Consumable : Thing
{
}
