namespace _talraNo.Data.Contacts;

public record ContactCreationResult(ContactCreationStatus Status, CreateContactParameters Parameters, Exception? Exception = null)
{
    /// <summary>
    /// Built fresh on each read from the contact in Parameters, so it follows that contact's source
    /// and type.
    /// </summary>
    public ContactCreationResultId Id => new(Parameters.Contact.ContactSource, Parameters.Contact.Type);
}
