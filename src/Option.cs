// An item option (on possess / on equip); the UI only counts them.
[System.Serializable]
public class Option
{
}
