// Stand-in for PUN classic's RoomInfo, Room and ExitGames Hashtable (Photon is not available here): room bookkeeping.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        /// A missing key reads as null, as in Photon.
        public new object this[object key]
        {
            get { object value; TryGetValue(key, out value); return value; }
            set { base[key] = value; }
        }
    }
}

public class RoomInfo
{
    public string Name { get; private set; }
    public int PlayerCount { get; private set; }
    public Hashtable CustomProperties { get; private set; }

    public RoomInfo(string name, int playerCount, Hashtable customProperties = null)
    {
        Name = name;
        PlayerCount = playerCount;
        CustomProperties = customProperties ?? new Hashtable();
    }
}

public class Room : RoomInfo
{
    public bool IsOpen { get; set; } = true;

    public Room(string name, int playerCount = 1, Hashtable customProperties = null) : base(name, playerCount, customProperties)
    {
    }
}
