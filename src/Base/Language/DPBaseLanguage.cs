namespace DRATEREX.Base.Language
{
    /// <summary>
    /// The languages the framework has texts for.
    /// </summary>
    public enum DPBaseLanguage
    {
        English,
        ChineseSimplified,
        ChineseTraditional,
        Danish,
        Dutch,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Swedish,
        Turkish
    }
}
