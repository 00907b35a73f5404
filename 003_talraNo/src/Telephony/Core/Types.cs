/*
 * Records for a call and its SIP dialog, whose derived id joins the call id, "0" and the from-tag.
 */
using System.Xml.Serialization;

namespace _talraNo.Telephony.Core;

public record SipDialogId(string CallId, string FromTag, string ToTag)
{
    public string MyPhoneDialogId { get; } = CallId + "0" + FromTag;
}

public record CoreCallInfo(Direction Direction, string Number, string Name, SipDialogId SipDialogId);
