// One stat: t type, c current, m max, l level, r its rule.
[System.Serializable]
public class StatS
{
    public StatType t;
    public float c, m;
    public int l;
    public StatR r;
}
