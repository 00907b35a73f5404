namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Edit mode for <see cref="ContactDetailsModel"/>.
/// </summary>
public enum EditMode
{
    /// <summary>
    /// ReadOnly is 0, so an unset mode means read-only.
    /// </summary>
    ReadOnly,
    Add,
    Modify
}
