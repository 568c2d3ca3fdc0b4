// Same order as the faction buttons of UiFaction.
public enum Faction
{
    Red,
    Blue
}
