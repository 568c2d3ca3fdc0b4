/// <summary>
/// Looks up each mastery's display info in a fixed table by the enum's numeric value, so the table
/// rows must follow Mastery's order.
/// </summary>
public static class MasteryStatic
{
    // Indexed by Mastery.
    private static readonly MasteryInfo[] infos =
    {
        new MasteryInfo { name = new JLang.LongData("Melee", "근접"), description = new JLang.LongData("Fighting up close.", "근접 전투") },
        new MasteryInfo { name = new JLang.LongData("Shooting", "사격"), description = new JLang.LongData("Handling firearms.", "총기 사용") },
        new MasteryInfo { name = new JLang.LongData("Archery", "궁술"), description = new JLang.LongData("Bows and crossbows.", "활과 석궁") },
        new MasteryInfo { name = new JLang.LongData("Crafting", "제작"), description = new JLang.LongData("Making and installing things.", "제작과 설치") }
    };

    /// <summary>
    /// A value outside the table, such as (Mastery)4, throws IndexOutOfRangeException; icons are
    /// left unset in this table.
    /// </summary>
    public static MasteryInfo GetInfo(Mastery _mastery)
    {
        return infos[(int)_mastery];
    }
}
