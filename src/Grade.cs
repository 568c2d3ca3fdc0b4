/// <summary>
/// Item grades ordered from Common up to Legendary.
/// </summary>
public enum Grade
{
    Common, Uncommon, Rare, Epic, Legendary
}
