/// <summary>
/// Names the settings that UserS.preferences stores as floats.
/// </summary>
public static class Preference
{
    public enum Type
    {
        MoveSense,
        LookSense
    }
}
