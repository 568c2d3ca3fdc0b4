/// <summary>
/// Kinds of stat that a StatS can hold; None is the enum's default value.
/// </summary>
public enum StatType
{
    None, Condition, CoolTime, Power, AtkInterval, AtkRange, MagCapa, KnockBack, CrtChance, CrtRate, AccuracyFactor
}
