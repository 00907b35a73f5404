namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// ReadOnly is the first value and so the default.
/// </summary>
public enum EditMode
{
    ReadOnly,
    Add,
    Modify
}
