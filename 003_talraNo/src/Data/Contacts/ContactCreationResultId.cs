namespace _talraNo.Data.Contacts;

public record ContactCreationResultId(ContactSource ContactSource, ContactType Type)
{
    /// <summary>
    /// Sums the two enum values, so different source and type pairs can give the same index.
    /// </summary>
    public int Index => (int)ContactSource + (int)Type;
}
