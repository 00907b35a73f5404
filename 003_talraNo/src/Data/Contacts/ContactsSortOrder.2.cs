namespace _talraNo.Data.Contacts
{
    /// <summary>
    /// NoSorting is the first member, so it is the default value.
    /// </summary>
    public enum ContactsSortOrder
    {
        NoSorting,
        FirstName,
        LastName,
        Number,
    }
}
