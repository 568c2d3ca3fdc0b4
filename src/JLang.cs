using System;

public static class JLang
{
    // The current language; English unless the game switches it.
    public static Language language = Language.English;

    public static string Get(string _en, string _kr)
    {
        return language == Language.Korean ? _kr : _en;
    }

    public static string ToStr(LongData _data)
    {
        return Get(_data.en, _data.kr);
    }

    public enum Language
    {
        English,
        Korean
    }

    // One text in every language.
    [Serializable]
    public class LongData
    {
        public string en;
        public string kr;

        public LongData() { }

        public LongData(string _en, string _kr)
        {
            en = _en;
            kr = _kr;
        }
    }
}
