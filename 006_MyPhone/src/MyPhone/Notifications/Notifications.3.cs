/*
 * Declares protobuf-net message contracts: requests to update a contact, change a conference, read
 * system parameters and set the office-hours mode, plus the system-parameters response with its
 * nested Enl message. Every optional scalar member follows one pattern: a nullable private backing
 * field records whether a value was set, the public property returns a fallback when it was not,
 * and a ShouldSerialize/Reset pair lets protobuf-net, or a caller, test or clear that presence.
 * Every class implements IExtensible, so wire fields whose tag is not declared are kept in a
 * lazily created extension store. The office-hours request carries the same integer mode the
 * response reports, but under tag 1 instead of 26.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications {
  /// <summary>
  /// Sends an optional ActionType, an optional Contact and optional raw image bytes under tags 1 to
  /// 3. Any mix of the three may be present.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestUpdateContact : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Starts null and is only allocated when GetExtensionObject asks with createIfMissing true. It
    /// holds fields read from the wire whose tag this class does not declare, so they can be
    /// written back out.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Explicit interface implementation, so callers reach it only through an IExtensible
    /// reference. Passing false gives back the existing store, which may be null, without
    /// allocating one.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// The DefaultValue attribute matches the getter's fallback, so schema tooling and the property
    /// report the same default when tag 1 is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action {
      // An unset action reads as NoUpdates. Callers that must tell "not sent" from "sent as
      // NoUpdates" have to use ShouldSerializeAction, because the getter returns the same value
      // for both.
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    /// <summary>
    /// protobuf-net calls this by naming convention to decide whether to write tag 1. Once the
    /// setter has run, even with NoUpdates, the field is written.
    /// </summary>
    public bool ShouldSerializeAction() => __pbn__Action != null;
    /// <summary>
    /// Clears presence, so the next serialization omits tag 1 and the getter falls back to
    /// NoUpdates.
    /// </summary>
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;
    
    /// <summary>
    /// Has no presence pair. A null reference is simply not written, and after deserialization it
    /// stays null when the sender left it out.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public Contact NewContact { get; set; }
    
    /// <summary>
    /// The array is stored and returned as the same reference, with no copy, so changing its
    /// contents after assignment changes what gets serialized.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3)]
    public byte[] ImageContent {
      get => __pbn__ImageContent;
      set => __pbn__ImageContent = value;
    }
    /// <summary>
    /// A zero-length array is non-null, so it is still written as an empty field. Only null leaves
    /// tag 3 out.
    /// </summary>
    public bool ShouldSerializeImageContent() => __pbn__ImageContent != null;
    /// <summary>
    /// Goes through the property setter rather than the backing field. The effect is the same as
    /// the other Reset methods: the field becomes null and is omitted.
    /// </summary>
    public void ResetImageContent() => ImageContent = null;
    private byte[] __pbn__ImageContent;
  }

  /// <summary>
  /// Five optional string fields under tags 1 to 5. All of them, mute, hold and pin included, are
  /// free-form strings, not booleans or numbers, so any meaning of their contents is settled by
  /// whoever reads them.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestChangeConference : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// Name only sets the schema and contract name, here lowercase. The binary wire format
    /// identifies the field by tag 1 alone, so renaming the C# property does not break
    /// compatibility, but changing the number does.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name = @"method"), global::System.ComponentModel.DefaultValue("")]
    public string Method {
      get => __pbn__Method ?? "";
      set => __pbn__Method = value;
    }
    /// <summary>
    /// Setting Method to "" marks it present, so an explicit empty string is written. Reading back
    /// cannot tell it from an absent value unless this method is checked.
    /// </summary>
    public bool ShouldSerializeMethod() => __pbn__Method != null;
    public void ResetMethod() => __pbn__Method = null;
    private string __pbn__Method;
    
    [global::ProtoBuf.ProtoMember(2, Name = @"member"), global::System.ComponentModel.DefaultValue("")]
    public string Member {
      get => __pbn__Member ?? "";
      set => __pbn__Member = value;
    }
    public bool ShouldSerializeMember() => __pbn__Member != null;
    public void ResetMember() => __pbn__Member = null;
    private string __pbn__Member;
    
    /// <summary>
    /// Like Member and Method, an unset Mute reads as "". Callers should test ShouldSerializeMute
    /// rather than compare with the empty string to learn whether a value was supplied.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name = @"mute"), global::System.ComponentModel.DefaultValue("")]
    public string Mute {
      get => __pbn__Mute ?? "";
      set => __pbn__Mute = value;
    }
    public bool ShouldSerializeMute() => __pbn__Mute != null;
    public void ResetMute() => __pbn__Mute = null;
    private string __pbn__Mute;
    
    [global::ProtoBuf.ProtoMember(4, Name = @"hold"), global::System.ComponentModel.DefaultValue("")]
    public string Hold {
      get => __pbn__Hold ?? "";
      set => __pbn__Hold = value;
    }
    public bool ShouldSerializeHold() => __pbn__Hold != null;
    public void ResetHold() => __pbn__Hold = null;
    private string __pbn__Hold;
    
    /// <summary>
    /// Follows the same unset-reads-empty rule as the other four strings, under tag 5 with contract
    /// name "pin".
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name = @"pin"), global::System.ComponentModel.DefaultValue("")]
    public string Pin {
      get => __pbn__Pin ?? "";
      set => __pbn__Pin = value;
    }
    public bool ShouldSerializePin() => __pbn__Pin != null;
    public void ResetPin() => __pbn__Pin = null;
    private string __pbn__Pin;
  }

  /// <summary>
  /// Declares no fields, so a fresh instance serializes to an empty message. Only unknown fields
  /// kept in the extension store from an earlier read would add bytes.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestGetSystemParameters : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>
  /// The contract name ENL affects only schema naming. It is embedded in ResponseSystemParameters
  /// under tag 45, which uses the same name.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ENL")]
  public class Enl : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// An unset From reads as 0 through default(int). Zero is therefore ambiguous unless
    /// ShouldSerializeFrom is checked.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public int From {
      // default here is default(int), that is 0, chosen because the nullable backing field is
      // empty.
      get => __pbn__From ?? default;
      set => __pbn__From = value;
    }
    public bool ShouldSerializeFrom() => __pbn__From != null;
    public void ResetFrom() => __pbn__From = null;
    private int? __pbn__From;
    
    /// <summary>
    /// Tracks presence separately from From, so a message may carry either bound alone, both, or
    /// neither. Nothing here checks how To relates to From.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public int To {
      get => __pbn__To ?? default;
      set => __pbn__To = value;
    }
    public bool ShouldSerializeTo() => __pbn__To != null;
    public void ResetTo() => __pbn__To = null;
    private int? __pbn__To;
  }

  /// <summary>
  /// Holds tags 1 to 45 with tag 14 unused. A tag 14 arriving on the wire is not dropped but kept
  /// in the extension store. Declaration order does not set wire order: WebRtcCodecs, tag 23, is
  /// declared last.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ResponseSystemParameters : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Because unknown tags land here, a reader using this class can re-serialize a response from a
    /// peer with more fields and not lose those fields.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// Each string member below falls back to "" when unset and is written whenever a value, even
    /// "", was assigned.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue("")]
    public string VmailDialCode {
      get => __pbn__VmailDialCode ?? "";
      set => __pbn__VmailDialCode = value;
    }
    /// <summary>
    /// The ShouldSerialize/Reset pairs that follow for each field work the same way: true after any
    /// set, false after Reset or when the field never arrived in the input.
    /// </summary>
    public bool ShouldSerializeVmailDialCode() => __pbn__VmailDialCode != null;
    public void ResetVmailDialCode() => __pbn__VmailDialCode = null;
    private string __pbn__VmailDialCode;
    
    [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
    public string IntercomDialCode {
      get => __pbn__IntercomDialCode ?? "";
      set => __pbn__IntercomDialCode = value;
    }
    public bool ShouldSerializeIntercomDialCode() => __pbn__IntercomDialCode != null;
    public void ResetIntercomDialCode() => __pbn__IntercomDialCode = null;
    private string __pbn__IntercomDialCode;
    
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string Custom1Name {
      get => __pbn__Custom1Name ?? "";
      set => __pbn__Custom1Name = value;
    }
    public bool ShouldSerializeCustom1Name() => __pbn__Custom1Name != null;
    public void ResetCustom1Name() => __pbn__Custom1Name = null;
    private string __pbn__Custom1Name;

    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string Custom2Name {
      get => __pbn__Custom2Name ?? "";
      set => __pbn__Custom2Name = value;
    }
    public bool ShouldSerializeCustom2Name() => __pbn__Custom2Name != null;
    public void ResetCustom2Name() => __pbn__Custom2Name = null;
    private string __pbn__Custom2Name;

    /// <summary>
    /// Obsolete only raises compiler warnings for C# callers. protobuf-net still reads and writes
    /// tag 5, and the same holds for the other obsolete members, tags 7, 8 and 24.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5), global::System.Obsolete, global::System.ComponentModel.DefaultValue("")]
    public string WebMeetingURI {
      get => __pbn__WebMeetingURI ?? "";
      set => __pbn__WebMeetingURI = value;
    }
    public bool ShouldSerializeWebMeetingURI() => __pbn__WebMeetingURI != null;
    public void ResetWebMeetingURI() => __pbn__WebMeetingURI = null;
    private string __pbn__WebMeetingURI;

    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string WebRtcGatewayDn {
      get => __pbn__WebRtcGatewayDn ?? "";
      set => __pbn__WebRtcGatewayDn = value;
    }
    public bool ShouldSerializeWebRtcGatewayDn() => __pbn__WebRtcGatewayDn != null;
    public void ResetWebRtcGatewayDn() => __pbn__WebRtcGatewayDn = null;
    private string __pbn__WebRtcGatewayDn;

    [global::ProtoBuf.ProtoMember(7), global::System.Obsolete, global::System.ComponentModel.DefaultValue("")]
    public string WebMeetingParameters {
      get => __pbn__WebMeetingParameters ?? "";
      set => __pbn__WebMeetingParameters = value;
    }
    public bool ShouldSerializeWebMeetingParameters() => __pbn__WebMeetingParameters != null;
    public void ResetWebMeetingParameters() => __pbn__WebMeetingParameters = null;
    private string __pbn__WebMeetingParameters;

    [global::ProtoBuf.ProtoMember(8), global::System.Obsolete, global::System.ComponentModel.DefaultValue("")]
    public string WebMeetingBestMCU {
      get => __pbn__WebMeetingBestMCU ?? "";
      set => __pbn__WebMeetingBestMCU = value;
    }
    public bool ShouldSerializeWebMeetingBestMCU() => __pbn__WebMeetingBestMCU != null;
    public void ResetWebMeetingBestMCU() => __pbn__WebMeetingBestMCU = null;
    private string __pbn__WebMeetingBestMCU;

    [global::ProtoBuf.ProtoMember(9), global::System.ComponentModel.DefaultValue("")]
    public string DialCodeProfile {
      get => __pbn__DialCodeProfile ?? "";
      set => __pbn__DialCodeProfile = value;
    }
    public bool ShouldSerializeDialCodeProfile() => __pbn__DialCodeProfile != null;
    public void ResetDialCodeProfile() => __pbn__DialCodeProfile = null;
    private string __pbn__DialCodeProfile;
    
    [global::ProtoBuf.ProtoMember(10), global::System.ComponentModel.DefaultValue("")]
    public string LoggedInQueue {
      get => __pbn__LoggedInQueue ?? "";
      set => __pbn__LoggedInQueue = value;
    }
    public bool ShouldSerializeLoggedInQueue() => __pbn__LoggedInQueue != null;
    public void ResetLoggedInQueue() => __pbn__LoggedInQueue = null;
    private string __pbn__LoggedInQueue;
    
    [global::ProtoBuf.ProtoMember(11), global::System.ComponentModel.DefaultValue("")]
    public string LoggedOutQueue {
      get => __pbn__LoggedOutQueue ?? "";
      set => __pbn__LoggedOutQueue = value;
    }
    public bool ShouldSerializeLoggedOutQueue() => __pbn__LoggedOutQueue != null;
    public void ResetLoggedOutQueue() => __pbn__LoggedOutQueue = null;
    private string __pbn__LoggedOutQueue;
    
    /// <summary>
    /// The boolean members below all fall back to false when unset. A peer that omits the tag and
    /// one that sends false look the same through the getter.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12)]
    public bool IsLastFirst {
      get => __pbn__IsLastFirst ?? default;
      set => __pbn__IsLastFirst = value;
    }
    public bool ShouldSerializeIsLastFirst() => __pbn__IsLastFirst != null;
    public void ResetIsLastFirst() => __pbn__IsLastFirst = null;
    private bool? __pbn__IsLastFirst;
    
    /// <summary>
    /// Falls back to 0 when absent, so a consumer should check ShouldSerializePhonebookMinMatch
    /// before treating 0 as a value the sender chose.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13)]
    public int PhonebookMinMatch {
      get => __pbn__PhonebookMinMatch ?? default;
      set => __pbn__PhonebookMinMatch = value;
    }
    public bool ShouldSerializePhonebookMinMatch() => __pbn__PhonebookMinMatch != null;
    public void ResetPhonebookMinMatch() => __pbn__PhonebookMinMatch = null;
    private int? __pbn__PhonebookMinMatch;

    /// <summary>
    /// The tag jumps from 13 to 15 here. Tag 14 must not be reused for a new member unless its
    /// meaning is agreed with every peer, since it may already carry data held in extensions.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15), global::System.ComponentModel.DefaultValue("")]
    public string CstaUserAgents {
      get => __pbn__CstaUserAgents ?? "";
      set => __pbn__CstaUserAgents = value;
    }
    public bool ShouldSerializeCstaUserAgents() => __pbn__CstaUserAgents != null;
    public void ResetCstaUserAgents() => __pbn__CstaUserAgents = null;
    private string __pbn__CstaUserAgents;

    [global::ProtoBuf.ProtoMember(16), global::System.ComponentModel.DefaultValue("")]
    public string HotelIvr {
      get => __pbn__HotelIvr ?? "";
      set => __pbn__HotelIvr = value;
    }
    public bool ShouldSerializeHotelIvr() => __pbn__HotelIvr != null;
    public void ResetHotelIvr() => __pbn__HotelIvr = null;
    private string __pbn__HotelIvr;

    [global::ProtoBuf.ProtoMember(17)]
    public bool ConfCallParticipants {
      get => __pbn__ConfCallParticipants ?? default;
      set => __pbn__ConfCallParticipants = value;
    }
    public bool ShouldSerializeConfCallParticipants() => __pbn__ConfCallParticipants != null;
    public void ResetConfCallParticipants() => __pbn__ConfCallParticipants = null;
    private bool? __pbn__ConfCallParticipants;

    [global::ProtoBuf.ProtoMember(18)]
    public bool ChatIsEnabled {
      get => __pbn__ChatIsEnabled ?? default;
      set => __pbn__ChatIsEnabled = value;
    }
    public bool ShouldSerializeChatIsEnabled() => __pbn__ChatIsEnabled != null;
    public void ResetChatIsEnabled() => __pbn__ChatIsEnabled = null;
    private bool? __pbn__ChatIsEnabled;

    [global::ProtoBuf.ProtoMember(19)]
    public bool AllowWebrtcEndpoint {
      get => __pbn__AllowWebrtcEndpoint ?? default;
      set => __pbn__AllowWebrtcEndpoint = value;
    }
    public bool ShouldSerializeAllowWebrtcEndpoint() => __pbn__AllowWebrtcEndpoint != null;
    public void ResetAllowWebrtcEndpoint() => __pbn__AllowWebrtcEndpoint = null;
    private bool? __pbn__AllowWebrtcEndpoint;

    /// <summary>
    /// Unsigned 64-bit, so it cannot go negative. When unset it reads as 0, the same as an explicit
    /// zero, and only ShouldSerializeMaxChatAttachmentFileSize separates the two.
    /// </summary>
    [global::ProtoBuf.ProtoMember(20)]
    public ulong MaxChatAttachmentFileSize {
      get => __pbn__MaxChatAttachmentFileSize ?? default;
      set => __pbn__MaxChatAttachmentFileSize = value;
    }
    public bool ShouldSerializeMaxChatAttachmentFileSize() => __pbn__MaxChatAttachmentFileSize != null;
    public void ResetMaxChatAttachmentFileSize() => __pbn__MaxChatAttachmentFileSize = null;
    private ulong? __pbn__MaxChatAttachmentFileSize;

    [global::ProtoBuf.ProtoMember(21), global::System.ComponentModel.DefaultValue("")]
    public string PbxExternalHost {
      get => __pbn__PbxExternalHost ?? "";
      set => __pbn__PbxExternalHost = value;
    }
    public bool ShouldSerializePbxExternalHost() => __pbn__PbxExternalHost != null;
    public void ResetPbxExternalHost() => __pbn__PbxExternalHost = null;
    private string __pbn__PbxExternalHost;

    [global::ProtoBuf.ProtoMember(22), global::System.ComponentModel.DefaultValue("")]
    public string PbxInternalHost {
      get => __pbn__PbxInternalHost ?? "";
      set => __pbn__PbxInternalHost = value;
    }
    public bool ShouldSerializePbxInternalHost() => __pbn__PbxInternalHost != null;
    public void ResetPbxInternalHost() => __pbn__PbxInternalHost = null;
    private string __pbn__PbxInternalHost;

    /// <summary>
    /// Still serialized under tag 24 despite the Obsolete marker. Removing the member would send
    /// incoming values into the extension store and no longer fill this property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(24), global::System.Obsolete]
    public bool IsElectronEnabled {
      get => __pbn__IsElectronEnabled ?? default;
      set => __pbn__IsElectronEnabled = value;
    }
    public bool ShouldSerializeIsElectronEnabled() => __pbn__IsElectronEnabled != null;
    public void ResetIsElectronEnabled() => __pbn__IsElectronEnabled = null;
    private bool? __pbn__IsElectronEnabled;

    [global::ProtoBuf.ProtoMember(25)]
    public bool HideCrmContacts {
      get => __pbn__HideCrmContacts ?? default;
      set => __pbn__HideCrmContacts = value;
    }
    public bool ShouldSerializeHideCrmContacts() => __pbn__HideCrmContacts != null;
    public void ResetHideCrmContacts() => __pbn__HideCrmContacts = null;
    private bool? __pbn__HideCrmContacts;
    
    /// <summary>
    /// The same mode value travels alone in RequestSetOfficeHoursMode under tag 1. A change to the
    /// type of either field must be matched in the other.
    /// </summary>
    [global::ProtoBuf.ProtoMember(26)]
    public int CurrentInOutOfficeMode {
      get => __pbn__CurrentInOutOfficeMode ?? default;
      set => __pbn__CurrentInOutOfficeMode = value;
    }
    public bool ShouldSerializeCurrentInOutOfficeMode() => __pbn__CurrentInOutOfficeMode != null;
    public void ResetCurrentInOutOfficeMode() => __pbn__CurrentInOutOfficeMode = null;
    private int? __pbn__CurrentInOutOfficeMode;

    [global::ProtoBuf.ProtoMember(27)]
    public ulong DefaultMaxImageSizeForProviders {
      get => __pbn__DefaultMaxImageSizeForProviders ?? default;
      set => __pbn__DefaultMaxImageSizeForProviders = value;
    }
    public bool ShouldSerializeDefaultMaxImageSizeForProviders() => __pbn__DefaultMaxImageSizeForProviders != null;
    public void ResetDefaultMaxImageSizeForProviders() => __pbn__DefaultMaxImageSizeForProviders = null;
    private ulong? __pbn__DefaultMaxImageSizeForProviders;

    [global::ProtoBuf.ProtoMember(28), global::System.ComponentModel.DefaultValue("")]
    public string VapidPublicKey {
      get => __pbn__VapidPublicKey ?? "";
      set => __pbn__VapidPublicKey = value;
    }
    public bool ShouldSerializeVapidPublicKey() => __pbn__VapidPublicKey != null;
    public void ResetVapidPublicKey() => __pbn__VapidPublicKey = null;
    private string __pbn__VapidPublicKey;

    [global::ProtoBuf.ProtoMember(29), global::System.ComponentModel.DefaultValue("")]
    public string SystemLanguage {
      get => __pbn__SystemLanguage ?? "";
      set => __pbn__SystemLanguage = value;
    }
    public bool ShouldSerializeSystemLanguage() => __pbn__SystemLanguage != null;
    public void ResetSystemLanguage() => __pbn__SystemLanguage = null;
    private string __pbn__SystemLanguage;
    
    [global::ProtoBuf.ProtoMember(30)]
    public bool MultiCompanyMode {
      get => __pbn__MultiCompanyMode ?? default;
      set => __pbn__MultiCompanyMode = value;
    }
    public bool ShouldSerializeMultiCompanyMode() => __pbn__MultiCompanyMode != null;
    public void ResetMultiCompanyMode() => __pbn__MultiCompanyMode = null;
    private bool? __pbn__MultiCompanyMode;

    [global::ProtoBuf.ProtoMember(31)]
    public bool AllowChangePasswords {
      get => __pbn__AllowChangePasswords ?? default;
      set => __pbn__AllowChangePasswords = value;
    }
    public bool ShouldSerializeAllowChangePasswords() => __pbn__AllowChangePasswords != null;
    public void ResetAllowChangePasswords() => __pbn__AllowChangePasswords = null;
    private bool? __pbn__AllowChangePasswords;

    [global::ProtoBuf.ProtoMember(32)]
    public bool CrmConfigured {
      get => __pbn__CrmConfigured ?? default;
      set => __pbn__CrmConfigured = value;
    }
    public bool ShouldSerializeCrmConfigured() => __pbn__CrmConfigured != null;
    public void ResetCrmConfigured() => __pbn__CrmConfigured = null;
    private bool? __pbn__CrmConfigured;

    [global::ProtoBuf.ProtoMember(33)]
    public bool CrmAddContactAllowed {
      get => __pbn__CrmAddContactAllowed ?? default;
      set => __pbn__CrmAddContactAllowed = value;
    }
    public bool ShouldSerializeCrmAddContactAllowed() => __pbn__CrmAddContactAllowed != null;
    public void ResetCrmAddContactAllowed() => __pbn__CrmAddContactAllowed = null;
    private bool? __pbn__CrmAddContactAllowed;

    [global::ProtoBuf.ProtoMember(34)]
    public bool HasSystemOwner {
      get => __pbn__HasSystemOwner ?? default;
      set => __pbn__HasSystemOwner = value;
    }
    public bool ShouldSerializeHasSystemOwner() => __pbn__HasSystemOwner != null;
    public void ResetHasSystemOwner() => __pbn__HasSystemOwner = null;
    private bool? __pbn__HasSystemOwner;

    [global::ProtoBuf.ProtoMember(35), global::System.ComponentModel.DefaultValue("")]
    public string LicenseProduct {
      get => __pbn__LicenseProduct ?? "";
      set => __pbn__LicenseProduct = value;
    }
    public bool ShouldSerializeLicenseProduct() => __pbn__LicenseProduct != null;
    public void ResetLicenseProduct() => __pbn__LicenseProduct = null;
    private string __pbn__LicenseProduct;

    /// <summary>
    /// The global qualification makes this the message type declared in MyPhone.Notifications, not
    /// System.DateTime from the using directive. The property has no presence pair and is null when
    /// tag 36 is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(36)]
    public global::MyPhone.Notifications.DateTime LicenseExpiredAt { get; set; }

    [global::ProtoBuf.ProtoMember(37)]
    public bool PrependNameToCID {
      get => __pbn__PrependNameToCID ?? default;
      set => __pbn__PrependNameToCID = value;
    }
    public bool ShouldSerializePrependNameToCID() => __pbn__PrependNameToCID != null;
    public void ResetPrependNameToCID() => __pbn__PrependNameToCID = null;
    private bool? __pbn__PrependNameToCID;

    [global::ProtoBuf.ProtoMember(38)]
    public bool HideInteractionHistory {
      get => __pbn__HideInteractionHistory ?? default;
      set => __pbn__HideInteractionHistory = value;
    }
    public bool ShouldSerializeHideInteractionHistory() => __pbn__HideInteractionHistory != null;
    public void ResetHideInteractionHistory() => __pbn__HideInteractionHistory = null;
    private bool? __pbn__HideInteractionHistory;

    [global::ProtoBuf.ProtoMember(39), global::System.ComponentModel.DefaultValue("")]
    public string AvatarStyle {
      get => __pbn__AvatarStyle ?? "";
      set => __pbn__AvatarStyle = value;
    }
    public bool ShouldSerializeAvatarStyle() => __pbn__AvatarStyle != null;
    public void ResetAvatarStyle() => __pbn__AvatarStyle = null;
    private string __pbn__AvatarStyle;

    [global::ProtoBuf.ProtoMember(40), global::System.ComponentModel.DefaultValue("")]
    public string BrandLogoImage {
      get => __pbn__BrandLogoImage ?? "";
      set => __pbn__BrandLogoImage = value;
    }
    public bool ShouldSerializeBrandLogoImage() => __pbn__BrandLogoImage != null;
    public void ResetBrandLogoImage() => __pbn__BrandLogoImage = null;
    private string __pbn__BrandLogoImage;

    [global::ProtoBuf.ProtoMember(41), global::System.ComponentModel.DefaultValue("")]
    public string BrandMainImage {
      get => __pbn__BrandMainImage ?? "";
      set => __pbn__BrandMainImage = value;
    }
    public bool ShouldSerializeBrandMainImage() => __pbn__BrandMainImage != null;
    public void ResetBrandMainImage() => __pbn__BrandMainImage = null;
    private string __pbn__BrandMainImage;

    [global::ProtoBuf.ProtoMember(42), global::System.ComponentModel.DefaultValue("")]
    public string BrandUrl {
      get => __pbn__BrandUrl ?? "";
      set => __pbn__BrandUrl = value;
    }
    public bool ShouldSerializeBrandUrl() => __pbn__BrandUrl != null;
    public void ResetBrandUrl() => __pbn__BrandUrl = null;
    private string __pbn__BrandUrl;

    [global::ProtoBuf.ProtoMember(43), global::System.ComponentModel.DefaultValue("")]
    public string PickupDialCode {
      get => __pbn__PickupDialCode ?? "";
      set => __pbn__PickupDialCode = value;
    }
    public bool ShouldSerializePickupDialCode() => __pbn__PickupDialCode != null;
    public void ResetPickupDialCode() => __pbn__PickupDialCode = null;
    private string __pbn__PickupDialCode;

    [global::ProtoBuf.ProtoMember(44)]
    public bool AllowBlockCalls {
      get => __pbn__AllowBlockCalls ?? default;
      set => __pbn__AllowBlockCalls = value;
    }
    public bool ShouldSerializeAllowBlockCalls() => __pbn__AllowBlockCalls != null;
    public void ResetAllowBlockCalls() => __pbn__AllowBlockCalls = null;
    private bool? __pbn__AllowBlockCalls;

    /// <summary>
    /// Nested message under tag 45. It is null when the response does not carry it, so readers must
    /// check for null before reading From or To.
    /// </summary>
    [global::ProtoBuf.ProtoMember(45, Name=@"ENL")]
    public Enl Enl { get; set; }

    /// <summary>
    /// Getter-only and created empty with the object. protobuf-net adds deserialized items to this
    /// existing list, one element per repeated tag 23 entry. Callers edit it with Add or Clear,
    /// since the list cannot be replaced. An empty list writes nothing, so "sent empty" and
    /// "absent" cannot be told apart.
    /// </summary>
    [global::ProtoBuf.ProtoMember(23)]
    public List<string> WebRtcCodecs { get; } = new List<string>();

  }
}

namespace MyPhone.Notifications {
  /// <summary>
  /// Sets the office-hours mode with a single optional integer. An instance whose mode was never
  /// assigned serializes with no fields at all.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestSetOfficeHoursMode : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// An unassigned mode reads as 0 but is not written, so a receiver sees an empty message rather
    /// than an explicit 0. To send mode 0, assign it so ShouldSerializeCurrentInOutOfficeMode
    /// returns true.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public int CurrentInOutOfficeMode {
      get => __pbn__CurrentInOutOfficeMode ?? default;
      set => __pbn__CurrentInOutOfficeMode = value;
    }
    public bool ShouldSerializeCurrentInOutOfficeMode() => __pbn__CurrentInOutOfficeMode != null;
    public void ResetCurrentInOutOfficeMode() => __pbn__CurrentInOutOfficeMode = null;
    private int? __pbn__CurrentInOutOfficeMode;
  }
}
