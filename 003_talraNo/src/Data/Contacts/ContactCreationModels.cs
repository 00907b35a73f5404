/*
 * Records that carry the flags, results and display-number choices used when contacts are created
 * or listed. Contact creation reports one result per contact source and type, keyed by an id taken
 * from the created contact. A selected display number records the text to show and whether it may
 * be copied or edited before a call.
 */
using System;
using System.Collections.Immutable;

namespace _talraNo.Data.Contacts;

public record ContactCreationPermissions(
    bool DepartmentPhonebookVisible,
    bool CompanyPhoneBookVisible,
    bool CompanyPhonebookCreationEnabled,
    bool CrmCreationVisible,
    bool CrmCreationEnabled,
    bool Microsoft365Visible,
    bool Microsoft365CreationEnabled
)
{
    /// <summary>
    /// Every permission is false, so nothing is visible or enabled until real permissions are
    /// supplied.
    /// </summary>
    public static ContactCreationPermissions Default() =>
        new ContactCreationPermissions(
            false, false, false, false, false, false, false);
}

public record ContactCreationResultId(ContactSource ContactSource, ContactType Type)
{
    /// <summary>
    /// Adds the integer values of the two enums.
    /// </summary>
    public int Index => (int)ContactSource + (int)Type;
}

public record ContactCreationResult(ContactCreationStatus Status, CreateContactParameters Parameters, Exception? Exception = null)
{
    /// <summary>
    /// Derived on each read from the source and type of the contact in the creation parameters.
    /// </summary>
    public ContactCreationResultId Id => new(Parameters.Contact.ContactSource, Parameters.Contact.Type);
}

public record SelectedDisplayNumber(
    string Number,
    bool CanCopy,
    bool CanEditBeforeCall
)
{
    /// <summary>
    /// SMS entries never allow copying or editing before a call.
    /// </summary>
    public static SelectedDisplayNumber CreateSmsSelected(string number) =>
        new SelectedDisplayNumber(number, false, false);
}
