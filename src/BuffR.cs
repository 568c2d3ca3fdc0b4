/// <summary>
/// Wraps a Buff applied by an item, such as bread on use.
/// </summary>
[System.Serializable]
public class BuffR
{
    public Buff buff;
}
