/// <summary>
/// A typed number on an item state, found by its type.
/// </summary>
[System.Serializable]
public class ActorData
{
    public Type type;
    public float val;

    public enum Type
    {
        Quantity, BtnIdx, Keycode, AmmoInMag
    }
}
