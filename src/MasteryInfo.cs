/*
 * Serializable display data of a mastery: two-language name and description, plus an icon.
 */
using UnityEngine;

[System.Serializable]
public class MasteryInfo
{
    public JLang.LongData name, description;
    public Sprite icon;
}
