using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone;

/// <summary>
/// Adds two precomputed name orders to an extension for filtering.
/// </summary>
public record ExtensionFilterNames : Extension
{
    public ExtensionFilterNames(Extension extension) : base(extension)
    {
        // First then last name.
        firstNameLastName = Name.FormatName(true, extension.FirstName, extension.LastName);
        // Last then first name.
        lastNameFirstName = Name.FormatName(false, extension.FirstName, extension.LastName);
    }

    public string firstNameLastName { get; init; }
    public string lastNameFirstName { get; init; }
}

public record BridgeInfo(string BridgeNumber, string BridgePrefix, ReadOnlyList<GroupInfo> Groups);
public record GroupInfo(int GroupId, string GroupName, string BridgeName);
/// <summary>
/// An extension id is unique only together with its bridge number.
/// </summary>
public record UniqueExtensionId(string BridgeNumber, int Id);
