// An effect a weapon applies on hit; the weapons only list them.
[System.Serializable]
public class BuffS
{
}
