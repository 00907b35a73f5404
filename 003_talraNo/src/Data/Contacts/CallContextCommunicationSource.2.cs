/*
 * Builds the record that describes the other side of a call: whether it is the current user,
 * whether voicemail can be left, its contact channels, its voicemail number and an optional
 * display name. The stream overload combines the latest contact, number and name and picks one of
 * the factory methods for each combination. A contact wins; otherwise the latest value from
 * myNumberStream is treated as the party's number and compared with the fixed myNumber argument,
 * and Empty is used when both are null. CombineLatest emits nothing until each of the three
 * streams has produced a value.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

/// <summary>
/// Describes a source of a call or its context.
/// </summary>
public record CallContextCommunicationSource(bool IsMe, bool CanLeaveVoicemail, ReadOnlyList<CommunicationItem> CommunicationItems, string VoiceMailNumber, string? Name = null)
{
    /// <summary>
    /// Combines streams of contact, my number and name into a single stream.
    /// </summary>
    public static IObservable<CallContextCommunicationSource> Create(IObservable<Contact?> extensionStream, IObservable<string?> myNumberStream, IObservable<string?> nameStream, string myNumber)
    {
        return extensionStream.CombineLatest(myNumberStream, nameStream, (contact, number, name) =>
        {
            if (contact is not null)
                return Create(contact, myNumber, name);

            return number is null ? Empty() : Create(number, myNumber, name);
        });
    }

    /// <summary>
    /// Creates curren communication context from extension state
    /// </summary>
    public static CallContextCommunicationSource Create(Extension extension, string myNumber, string? name = null)
    {
        // The extension number is always the first item; email and mobile are appended only when
        // non-empty, so the list holds one to three items.
        var communicationItems = new List<CommunicationItem>
        {
            new(CommunicationType.Extension, extension.FullNumber)
        };

        if (!string.IsNullOrEmpty(extension.Email))
        {
            communicationItems.Add(new(CommunicationType.Email, extension.Email));
        }

        if (!string.IsNullOrEmpty(extension.MobileNumber))
        {
            communicationItems.Add(new(CommunicationType.Mobile, extension.MobileNumber));
        }

        bool isMe = extension.FullNumber == myNumber;
        // Bridge extensions are classed as Conference, which makes voicemail unavailable for them
        // even when they are not the user.
        bool canLeaveVMail = CanLeaveVMail(isMe, extension.IsBridge ? NumberType.Conference : NumberType.Extension);

        return new CallContextCommunicationSource(
            isMe,
            canLeaveVMail,
            communicationItems.ToReadOnlyList(),
            extension.FullNumber,
            name);
    }

    /// <summary>
    /// Creates curren communication context from contact
    /// </summary>
    public static CallContextCommunicationSource Create(Contact contact, string myNumber, string? name = null)
    {
        // A contact without ExtensionInfo compares null with myNumber, so it is never treated as
        // the user.
        return Create(contact, contact.ExtensionInfo?.Extension == myNumber, name);
    }

    /// <summary>
    /// Creates curren communication context from contact
    /// </summary>
    public static CallContextCommunicationSource Create(Contact contact, bool isMyNumber, string? name = null)
    {
        // Contacts without extension info get an empty voicemail number, and their null NumberType
        // means CanLeaveVMail returns false.
        var voiceMailNumber = contact.ExtensionInfo?.Extension ?? string.Empty;
        var canLeaveVMail = CanLeaveVMail(isMyNumber, contact.ExtensionInfo?.NumberType);

        return new CallContextCommunicationSource(
            isMyNumber,
            canLeaveVMail,
            contact.CommunicationItems.ToReadOnlyList(),
            voiceMailNumber,
            name);
    }

    /// <summary>
    /// Creates current communication context from number
    /// </summary>
    /// <param name="number">Current number</param>
    /// <param name="myNumber">My number</param>
    /// <param name="name">Optional name</param>
    public static CallContextCommunicationSource Create(string number, string myNumber, string? name = null)
    {
        // A bare number becomes a single Other item and never offers voicemail, whatever it
        // matches.
        bool isMe = number == myNumber;

        return new CallContextCommunicationSource(
            isMe,
            CanLeaveVoicemail: false,
            ReadOnlyList<CommunicationItem>.Create(new CommunicationItem(CommunicationType.Other, number)),
            VoiceMailNumber: string.Empty,
            name);
    }

    /// <summary>
    /// Used when neither a contact nor a number is available; Name stays null.
    /// </summary>
    public static CallContextCommunicationSource Empty()
    {
        return new CallContextCommunicationSource(
            IsMe: false,
            CanLeaveVoicemail: false,
            ReadOnlyList<CommunicationItem>.Empty,
            VoiceMailNumber: string.Empty);
    }

    /// <summary>
    /// Voicemail needs someone other than the user on a plain extension, for example isMe false
    /// with Extension gives true, while Conference or a null type gives false.
    /// </summary>
    public static bool CanLeaveVMail(bool isMe, NumberType? numberType) => !isMe && numberType == NumberType.Extension;
}
