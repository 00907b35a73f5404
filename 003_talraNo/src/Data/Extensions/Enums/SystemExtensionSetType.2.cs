namespace _talraNo.Data.Extensions.Enums
{
    /// <summary>
    /// Numbering starts at 1; each level adds entries to the one before.
    /// </summary>
    public enum SystemExtensionSetType
    {
        Default = 1,
        DefaultWithServices = 2,
        DefaultWithServicesAndParkings = 3,
    }
}
