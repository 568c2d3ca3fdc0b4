/*
 * A grade's display name in each language and its color.
 */
using UnityEngine;

public class GradeInfo
{
    public JLang.LongData name;
    public Color color;
}
