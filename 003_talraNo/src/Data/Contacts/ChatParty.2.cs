namespace _talraNo.Data.Contacts;

public record ChatParty(string Number, string Bridge = "")
{
    /// <summary>
    /// An empty or null Bridge yields just Number; otherwise, for example, "123" and "b" give
    /// "123@b".
    /// </summary>
    public string Value => string.IsNullOrEmpty(Bridge) ? Number : $"{Number}@{Bridge}";
}
