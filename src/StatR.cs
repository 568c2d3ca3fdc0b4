// A stat's rule: i initial value, perLv added per item level.
[System.Serializable]
public class StatR
{
    public float i, perLv;
}
