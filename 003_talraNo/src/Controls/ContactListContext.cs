/*
 * Bundles a contact list's search text, filter type and two flags, with factory methods returning
 * a preset combination for each use.
 */
namespace _talraNo.Controls;

using _talraNo.Data.Contacts;

public record ContactListContext(string Search, ContactFilterType ContactFilterType, bool UnsynchCrm, bool FilterMe)
{
    /// <summary>
    /// addQueues picks ChatQueueTransfer over ChatTransfer; UnsynchCrm stays false, FilterMe true.
    /// </summary>
    public static ContactListContext ChatTransferContext(string searchText, bool addQueues) => new(searchText, addQueues? ContactFilterType.ChatQueueTransfer : ContactFilterType.ChatTransfer, false, true);
    public static ContactListContext ChatMessageForwardContext(string searchText) => new(searchText, ContactFilterType.ChatMessageForward, false, true);
    public static ContactListContext ExtChatContext() => new("", ContactFilterType.ExtChat, false, true);
    /// <summary>
    /// showEmailsOnly swaps ConfAudio for EmailsOnly.
    /// </summary>
    public static ContactListContext ConfParticipantContext(string searchText, bool showEmailsOnly) => new(searchText, showEmailsOnly ? ContactFilterType.EmailsOnly : ContactFilterType.ConfAudio, true, true);
    public static ContactListContext SmsChatContext() => new("", ContactFilterType.SmsChat, true, true);
    /// <summary>
    /// The only preset with FilterMe false, and the only one using All.
    /// </summary>
    public static ContactListContext ContactPageContext() => new("", ContactFilterType.All, true, false);
}
