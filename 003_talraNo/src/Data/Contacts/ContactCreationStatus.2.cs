namespace _talraNo.Data.Contacts
{
    /// <summary>
    /// Retrying sits between success and failure while creation is attempted again.
    /// </summary>
    public enum ContactCreationStatus
    {
        Success,
        Failure,
        Retrying
    }
}
