/*
 * Serializable ride data: a path string and the items it carries, sent as JSON when the ride
 * spawns.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RideS
{
    public string path;
    public List<SlotItemS> thingSs = new List<SlotItemS>();
}
