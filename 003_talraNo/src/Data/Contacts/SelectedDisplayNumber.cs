namespace _talraNo.Data.Contacts;

public record SelectedDisplayNumber(string? Number, bool CanCopy, bool CanEditBeforeCall)
{
    /// <summary>
    /// SMS selections never allow copying or editing before the call.
    /// </summary>
    public static SelectedDisplayNumber CreateSmsSelected(string? number) => new(number, false, false);
}
