using _talraNo.Data.Contacts; 

namespace _talraNo.Data.Panel.UI
{
    /// <summary>
    /// Target of a divert or transfer: the call action it applies to, the number to send it to, and
    /// whether to send it to voicemail.
    /// </summary>
    public record Destination(ActiveCallAction Action, string Number, bool Vmail);
}
