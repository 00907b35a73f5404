namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Represents the delivery and read status of a chat message.
/// </summary>
public enum DeliveryStatus
{
    /// <summary>
    /// No delivery status information is available.
    /// </summary>
    None,
    
    /// <summary>
    /// The message failed to send.
    /// </summary>
    Failed,
    
    /// <summary>
    /// The message was successfully sent to the server.
    /// </summary>
    Sent,
    
    /// <summary>
    /// The message was delivered to the recipient's device.
    /// </summary>
    Delivered,
    
    /// <summary>
    /// The recipient has read the message.
    /// </summary>
    Read,
}
