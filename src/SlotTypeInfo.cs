/// <summary>
/// Display data of one slot type: its two-language name.
/// </summary>
public class SlotTypeInfo
{
    public JLang.LongData name;
}
