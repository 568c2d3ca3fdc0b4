public class FriendInfo
{
    /// <summary>Name of this player.</summary>
    public string Name { get; protected internal set; }

    /// <summary>Indicates if the player is no longer inactive.</summary>
    public bool IsOnline { get; protected internal set; }

    /// <summary>Name of the room the player is in (null if not in a room).</summary>
    public string Room { get; protected internal set; }

    /// <summary>True if this player is in a room.</summary>
    public bool IsInRoom { get { return this.IsOnline && !string.IsNullOrEmpty(this.Room); } }

    public override string ToString()
    {
        // Offline takes precedence over room state; an online player with no room name shows as
        // "on master".
        return string.Format("{0}\t is: {1}", this.Name, this.IsOnline ? (this.IsInRoom ? "playing" : "on master") : "offline");
    }
}
