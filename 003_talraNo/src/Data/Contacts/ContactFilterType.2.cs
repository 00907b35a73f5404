namespace _talraNo.Data.Contacts;

/// <summary>
/// Besides phonebook sources, the chat entries filter contacts for chat creation, transfer and
/// forwarding.
/// </summary>
public enum ContactFilterType
{
    All,
    Personal,
    Company,
    SyncCrm,
    Microsoft365,
    ExtChat,
    SmsChat,
    ChatTransfer,
    ChatQueueTransfer,
    ChatMessageForward
}
