/*
 * Defines the protobuf-net acknowledgement message. It holds a required success flag and optional
 * numeric and enum error codes, a message, exception type and text, and a list of string
 * parameters. Each optional scalar keeps a nullable backing field, so only the members that were
 * assigned are serialized. A reader can call the ShouldSerialize methods to find out which ones
 * the sender actually filled in.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class ResponseAcknowledge : IExtensible
{
    [ProtoMember(1, IsRequired = true)]
    public bool Success { get; set; }

    [ProtoMember(2)]
    public int ErrorCode
    {
        get => __pbn__ErrorCode.GetValueOrDefault();
        set => __pbn__ErrorCode = value;
    }
    /// <summary>
    /// Unset reads as 0. An explicit ErrorCode = 0 is written, while an unset one is not.
    /// </summary>
    private int? __pbn__ErrorCode;
    public bool ShouldSerializeErrorCode() => __pbn__ErrorCode.HasValue;
    public void ResetErrorCode() => __pbn__ErrorCode = null;

    [ProtoMember(3)]
    [DefaultValue("")]
    public string Message
    {
        get => __pbn__Message ?? "";
        set => __pbn__Message = value;
    }
    /// <summary>
    /// Message, ExceptionType and ExceptionMessage each read as "" when unset. They are written
    /// only after assignment, including when the assigned value is "".
    /// </summary>
    private string __pbn__Message;
    public bool ShouldSerializeMessage() => __pbn__Message != null;
    public void ResetMessage() => __pbn__Message = null;

    [ProtoMember(4)]
    [DefaultValue("")]
    public string ExceptionType
    {
        get => __pbn__ExceptionType ?? "";
        set => __pbn__ExceptionType = value;
    }
    private string __pbn__ExceptionType;
    public bool ShouldSerializeExceptionType() => __pbn__ExceptionType != null;
    public void ResetExceptionType() => __pbn__ExceptionType = null;

    [ProtoMember(5)]
    [DefaultValue("")]
    public string ExceptionMessage
    {
        get => __pbn__ExceptionMessage ?? "";
        set => __pbn__ExceptionMessage = value;
    }
    private string __pbn__ExceptionMessage;
    public bool ShouldSerializeExceptionMessage() => __pbn__ExceptionMessage != null;
    public void ResetExceptionMessage() => __pbn__ExceptionMessage = null;

    [ProtoMember(6)]
    [DefaultValue(ErrorCodes.ConferenceWithPinDoesNotExist)]
    public ErrorCodes ErrorType
    {
        // The getter's fallback is ErrorCodes.ConferenceWithPinDoesNotExist, which matches the
        // DefaultValue attribute. As a result, a response that never set ErrorType reports that
        // value, and ShouldSerializeErrorType is what shows whether it was really sent.
        get => __pbn__ErrorType.GetValueOrDefault(ErrorCodes.ConferenceWithPinDoesNotExist);
        set => __pbn__ErrorType = value;
    }
    private ErrorCodes? __pbn__ErrorType;
    public bool ShouldSerializeErrorType() => __pbn__ErrorType.HasValue;
    public void ResetErrorType() => __pbn__ErrorType = null;

    /// <summary>
    /// A get-only list that starts empty. Callers add to it rather than replace it, and
    /// protobuf-net appends decoded items into the same instance.
    /// </summary>
    [ProtoMember(7)]
    public List<string> Parameters { get; } = new();

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
