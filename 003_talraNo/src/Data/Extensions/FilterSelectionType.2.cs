namespace _talraNo.Data.Extensions
{
    /// <summary>
    /// Separates a fallback selection from one the user made.
    /// </summary>
    public enum FilterSelectionType
    {
        None,
        Fallback,
        UserChoice
    }
}
