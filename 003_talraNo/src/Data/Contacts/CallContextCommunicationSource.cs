using CommunityToolkit.WinUI;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Reactive;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using _talraNo.Data.Extensions;

namespace _talraNo.Data.Contacts;

/// <summary>
/// Used to extract relevant items and options from either a contact or a raw number.
/// </summary>
/// <param name="IsMe">Item corresponds to the current user.</param>
/// <param name="CanLeaveVoicemail"><see langword="true"/> if the voice mail number associated with this item is not the same as this instance's user extension number.</param>
/// <param name="CommunicationItems">Communication items to associate with the call history item.</param>
/// <param name="VoiceMailNumber">Number of extension voice mail.</param>
/// <param name="BridgePrefix">Bridge number this Contact belongs, or empty if none. This should be set with the <see cref="IExtensionsService.ResolveBridgePrefix(Guid?, string)"/>.</param>
/// <param name="Name">Name to display as the owner of the <see cref="CommunicationItems"/>.</param>
public record CallContextCommunicationSource(
  bool IsMe,
  bool CanLeaveVoicemail,
  ReadOnlyList<CommunicationItem> CommunicationItems,
  string VoiceMailNumber,
  string BridgePrefix,
  string Name = null)
{
  public static IObservable<CallContextCommunicationSource> Create(IExtensionsService extensionsService, Contact contact, string number, IObservable<string> nameStream, string myNumber)
    => Create(extensionsService, Observable.Return(contact), Observable.Return(number), nameStream, myNumber);

  public static IObservable<CallContextCommunicationSource> Create(IExtensionsService extensionsService,
    IObservable<Contact> contactStream, IObservable<string> numberStream, IObservable<string> nameStream, string myNumber)
  => Observable.Switch(Observable.CombineLatest(
    contactStream, numberStream, nameStream,
    (contact, number, name) => contact is not null ? Create(extensionsService, contact, number, name)
      : number is null ? Observable.Return(CallContextCommunicationSource.Empty())
      : Observable.Return(Create(number, myNumber, name))));

  /// <summary>
  /// The value tuple compares member by member, so extensions with equal bridge prefix, mobile,
  /// e-mail and voicemail flag give equal keys.
  /// </summary>
  public static (string BridgePrefix, string Number, string Email, bool IsVoicemailEnabled) GetExtensionDistinctKey(Extension ext)
    => (ext.BridgeInfo.BridgePrefix, ext.MobileNumber, ext.Email, ext.IsVoicemailEnabled);

  public static CallContextCommunicationSource Create(Extension extension, string myNumber, string name = null)
  {
    var communicationItems = new List<CommunicationItem>() {
      new CommunicationItem(CommunicationType.Extension, extension.FullNumber) };

    if (!string.IsNullOrEmpty(extension.Email))
    {
      communicationItems.Add(new CommunicationItem(CommunicationType.Email, extension.Email));
    }

    if (!string.IsNullOrEmpty(extension.MobileNumber))
    {
      // Only a bridged extension's mobile is dialled through the prefix. For example, prefix "9"
      // and mobile "555123" give "9555123".
      if (string.IsNullOrEmpty(extension.BridgeInfo.BridgeNumber))
      {
        communicationItems.Add(new CommunicationItem(CommunicationType.Mobile, extension.MobileNumber));
      }
      else
      {
        communicationItems.Add(new CommunicationItem(CommunicationType.Mobile, $"{extension.BridgeInfo.BridgePrefix}{extension.MobileNumber}"));
      }
    }

    bool isMe = extension.FullNumber == myNumber;
    // Don't change this code to not use NumberType.
    NumberType? numberType = extension.IsBridge ? null : NumberType.Extension;
    // A bridge (no number type) never allows voicemail, because CanLeaveVMail accepts only NumberType.Extension.
    bool canLeaveVMail = CallContextCommunicationSource.CanLeaveVMail(isMe, extension.IsVoicemailEnabled, numberType);
    string voiceMailNumber = extension.FullNumber;

    return new CallContextCommunicationSource(isMe,
     canLeaveVMail,
      communicationItems.ToReadOnlyList(),
      voiceMailNumber,
      // The items above already carry the prefix, so none is left for the call menu to add.
      string.Empty,
      name);
  }

  /// <summary>
  /// With a bridge number, nothing is produced until the prefix resolves, and a null prefix yields
  /// Empty with no items. Without one, the prefix is the empty string.
  /// </summary>
  public static IObservable<CallContextCommunicationSource> Create(IExtensionsService extensionsService,
    Contact contact, string number = null, string name = null)
  => contact.ExtensionInfo?.BridgeNumber?.IsNotEmpty() is true
    ? extensionsService
      .ResolveBridgePrefix(contact.ProfileGuid, contact.ExtensionInfo.BridgeNumber)
      .Select(bridgePrefix => bridgePrefix != null ? Create(contact, bridgePrefix, number, name) : Empty())
    : Observable.Return(Create(contact, string.Empty, number, name));

  private static CallContextCommunicationSource Create(Contact contact, string bridgePrefix, string number, string name = null)
  {
    bool isMe = contact.ExtensionInfo is { IsMe: true };
    bool isExtensionNumber = contact.ExtensionInfo is { } extensionInfo && extensionInfo.Extension == number;
    string voiceMailNumber = contact.ExtensionInfo?.Extension ?? string.Empty;
    // Voicemail is offered only when the number being called is the contact's own extension.
    // Calling its mobile gives false.
    bool canLeaveVMail = isExtensionNumber && CanLeaveVMail(isMe, contact.IsVoicemailEnabled, contact.ExtensionInfo?.NumberType);

    return new CallContextCommunicationSource(isMe, canLeaveVMail, contact.CommunicationItems.ToReadOnlyList(), voiceMailNumber, bridgePrefix, name);
  }

  /// <param name="number">Number corresponding to either the <see cref="Extension.FullNumber"/> or <see cref="Extension.MobileNumber"/>.</param>
  /// <param name="myNumber">Number of the local user.</param>
  /// <param name="name">Name to display.</param>
  public static CallContextCommunicationSource Create(string number, string myNumber, string name = null)
  {
    bool isMe = number == myNumber;
    // A raw number never offers voicemail, so the voicemail number stays empty.
    bool canLeaveVMail = false;
    string voiceMailNumber = string.Empty;

    return new CallContextCommunicationSource(isMe,
     canLeaveVMail,
      ReadOnlyList<CommunicationItem>.Create(new CommunicationItem(CommunicationType.Other, number)),
      voiceMailNumber,
      string.Empty,
      name);
  }

  public static CallContextCommunicationSource Empty()
    => new CallContextCommunicationSource(false, false, ReadOnlyList<CommunicationItem>.Empty, string.Empty, string.Empty);

  /// <summary>
  /// All three conditions must hold. A null number type gives false.
  /// </summary>
  public static bool CanLeaveVMail(bool isMe, bool isVoicemailEnabled, NumberType? numberType)
    => !isMe && isVoicemailEnabled && numberType is NumberType.Extension;
}
