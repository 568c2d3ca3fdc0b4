/*
 * Holds a faction's title in each language.
 */
using System;

[Serializable]
public class FactionInfo
{
    public JLang.LongData title;
}
