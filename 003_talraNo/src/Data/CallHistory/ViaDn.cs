namespace _talraNo.Data.CallHistory;

public record ViaDn(string Number, string Name)
{
    /// <summary>
    /// Without a name only the number is shown, otherwise the name and number are joined with a
    /// space.
    /// </summary>
    public string DisplayName => string.IsNullOrEmpty(Name) ? Number : Name + " " + Number;
}
