/*
 * Holds fixed display tables for item grades and slot types, each looked up by the enum's numeric
 * value through one of two GetInfo overloads.
 */
using UnityEngine;

public static class SlotItemManagerStatic
{
    // Indexed by Grade.
    private static readonly GradeInfo[] gradeInfos =
    {
        new GradeInfo { name = new JLang.LongData("Common", "일반"), color = new Color(0.8f, 0.8f, 0.8f) },
        new GradeInfo { name = new JLang.LongData("Uncommon", "고급"), color = new Color(0.3f, 0.8f, 0.3f) },
        new GradeInfo { name = new JLang.LongData("Rare", "희귀"), color = new Color(0.3f, 0.5f, 1f) },
        new GradeInfo { name = new JLang.LongData("Epic", "영웅"), color = new Color(0.7f, 0.3f, 0.9f) },
        new GradeInfo { name = new JLang.LongData("Legendary", "전설"), color = new Color(1f, 0.6f, 0.1f) }
    };

    // Indexed by Slot.Type.
    private static readonly SlotTypeInfo[] slotTypeInfos =
    {
        new SlotTypeInfo { name = new JLang.LongData("None", "없음") },
        new SlotTypeInfo { name = new JLang.LongData("Main hand", "주 손") },
        new SlotTypeInfo { name = new JLang.LongData("Weapon A", "무기 A") },
        new SlotTypeInfo { name = new JLang.LongData("Weapon B", "무기 B") },
        new SlotTypeInfo { name = new JLang.LongData("Consumable", "소모품") },
        new SlotTypeInfo { name = new JLang.LongData("Active skill", "액티브 스킬") },
        new SlotTypeInfo { name = new JLang.LongData("Passive skill", "패시브 스킬") }
    };

    public static GradeInfo GetInfo(Grade _grade)
    {
        // The table has five rows, so a Grade value below 0 or above 4 throws
        // IndexOutOfRangeException.
        return gradeInfos[(int)_grade];
    }

    public static SlotTypeInfo GetInfo(Slot.Type _type)
    {
        // The seven rows match Slot.Type from None to PassiveSkill, so each slot type needs a row
        // at its own numeric position.
        return slotTypeInfos[(int)_type];
    }
}
