namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Chooses which contact details a participant picker accepts.
    /// </summary>
    public enum ContactFiltrationMode
    {
        NumbersOrEmails,
        EmailsOnly,
        NumbersOnly
    }
}
