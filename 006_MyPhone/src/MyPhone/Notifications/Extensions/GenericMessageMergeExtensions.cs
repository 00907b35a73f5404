/*
 * Folds an incremental update message into a previously held copy of the same message type and
 * returns the combined state. The overloads share a few patterns. A scalar field is taken from msg
 * when msg's ShouldSerialize check for that field passes, and otherwise from source. A nested
 * message field recurses into the matching Merge overload when both sides hold one. Types that
 * carry an ActionType switch on it to keep source, take msg wholesale, or merge field by field.
 * The list types ForwardingProfiles and Registrations also apply per-item insert, update and
 * delete actions keyed by Id. No overload writes to source or msg, but nested objects and list
 * items can end up shared between the inputs and the result.
 */
using System;
using System.Collections.Generic;
using MyPhone.Notifications;

namespace MyPhone.Notifications.Extensions;

/// <summary>
/// Extensions for merging incremental protobuf message updates.
/// </summary>
/// <remarks>
/// These methods generally implement the following rules.
/// Merge messages that have an empty value for a field, shouldn't wipe the value from source object.
/// Default clear semantics will wipe the data from source object automatically,
/// to avoid the default value to merge into source object, we generally use ShouldSerialize to determine
/// if we need to skip the simple field.
/// </remarks>
public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static Login Merge(this Login source, Login msg)
    {
        // Both arguments are required even when only one side carries data. A caller with no
        // previous state must pass an empty instance rather than null, or an ArgumentNullException
        // is thrown.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // The result is a new instance and source is left untouched, so the caller must keep the
        // returned value. Calling Merge and discarding the result changes nothing.
        var ret = new Login();

        // Each field is decided on its own. If msg passes only the Password check, the result
        // takes msg.Password and keeps source's User, ClientVersion, ClientInfo and
        // ProtocolVersion.
        if (msg.ShouldSerializeUser())
            ret.User = msg.User;
        else
            ret.User = source.User;

        if (msg.ShouldSerializePassword())
            ret.Password = msg.Password;
        else
            ret.Password = source.Password;

        if (msg.ShouldSerializeClientVersion())
            ret.ClientVersion = msg.ClientVersion;
        else
            ret.ClientVersion = source.ClientVersion;

        if (msg.ShouldSerializeClientInfo())
            ret.ClientInfo = msg.ClientInfo;
        else
            ret.ClientInfo = source.ClientInfo;

        if (msg.ShouldSerializeProtocolVersion())
            ret.ProtocolVersion = msg.ProtocolVersion;
        else
            ret.ProtocolVersion = source.ProtocolVersion;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static LoginInfo Merge(this LoginInfo source, LoginInfo msg)
    {
        // The same per-field rule as Login applies to every scalar here. LicenseExpiredAt is the
        // only nested message and is handled separately below.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new LoginInfo();

        if (msg.ShouldSerializeExtensionId())
            ret.ExtensionId = msg.ExtensionId;
        else
            ret.ExtensionId = source.ExtensionId;

        if (msg.ShouldSerializeIsAuthenticated())
            ret.IsAuthenticated = msg.IsAuthenticated;
        else
            ret.IsAuthenticated = source.IsAuthenticated;

        if (msg.ShouldSerializeValidationMessage())
            ret.ValidationMessage = msg.ValidationMessage;
        else
            ret.ValidationMessage = source.ValidationMessage;

        if (msg.ShouldSerializeNonce())
            ret.Nonce = msg.Nonce;
        else
            ret.Nonce = source.Nonce;

        if (msg.ShouldSerializeSessionId())
            ret.SessionId = msg.SessionId;
        else
            ret.SessionId = source.SessionId;

        if (msg.ShouldSerializeAddpTimeout())
            ret.AddpTimeout = msg.AddpTimeout;
        else
            ret.AddpTimeout = source.AddpTimeout;

        if (msg.ShouldSerializeServerVersion())
            ret.ServerVersion = msg.ServerVersion;
        else
            ret.ServerVersion = source.ServerVersion;

        if (msg.ShouldSerializeUpdateAvailable())
            ret.UpdateAvailable = msg.UpdateAvailable;
        else
            ret.UpdateAvailable = source.UpdateAvailable;

        if (msg.ShouldSerializeLicenseType())
            ret.LicenseType = msg.LicenseType;
        else
            ret.LicenseType = source.LicenseType;

        if (msg.ShouldSerializeLicenseProduct())
            ret.LicenseProduct = msg.LicenseProduct;
        else
            ret.LicenseProduct = source.LicenseProduct;

        // When both sides hold a LicenseExpiredAt, the DateTime overload merges them part by part.
        // An update carrying only a new Minute therefore keeps source's year, month, day, hour and
        // second. A null in msg keeps source's value, so an update cannot set this field back to
        // null.
        if (msg.LicenseExpiredAt != null)
        {
            // This check is needed because calling Merge on a null receiver reaches
            // ThrowIfNull(source) and throws. When only msg has a value, that object is placed in
            // the result by reference.
            if (source.LicenseExpiredAt != null)
                ret.LicenseExpiredAt = source.LicenseExpiredAt.Merge(msg.LicenseExpiredAt);
            else
                ret.LicenseExpiredAt = msg.LicenseExpiredAt;
        }
        else
        {
            // This branch also covers the case where both sides are null, which leaves the
            // result's LicenseExpiredAt null.
            ret.LicenseExpiredAt = source.LicenseExpiredAt;
        }

        if (msg.ShouldSerializePbxVersion())
            ret.PbxVersion = msg.PbxVersion;
        else
            ret.PbxVersion = source.PbxVersion;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static Timestamp Merge(this Timestamp source, Timestamp msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new Timestamp();

        // Seconds and Nanos are merged independently. Source Seconds=100, Nanos=5 merged with a
        // msg that passes only the Seconds check with Seconds=200 gives Seconds=200, Nanos=5. The
        // pair is not normalised or range-checked here.
        if (msg.ShouldSerializeSeconds())
            ret.Seconds = msg.Seconds;
        else
            ret.Seconds = source.Seconds;

        if (msg.ShouldSerializeNanos())
            ret.Nanos = msg.Nanos;
        else
            ret.Nanos = source.Nanos;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static DateTime Merge(this DateTime source, DateTime msg)
    {
        // DateTime here is a message type with settable Year through Second fields and
        // ShouldSerialize methods, not System.DateTime, whose parts are read-only. A type declared
        // in an enclosing namespace takes precedence over one imported by a using directive.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new DateTime();

        // The six parts are copied separately, so mixing parts from both sides can yield a
        // combination that neither input held. No calendar validation is done.
        if (msg.ShouldSerializeYear())
            ret.Year = msg.Year;
        else
            ret.Year = source.Year;

        if (msg.ShouldSerializeMonth())
            ret.Month = msg.Month;
        else
            ret.Month = source.Month;

        if (msg.ShouldSerializeDay())
            ret.Day = msg.Day;
        else
            ret.Day = source.Day;

        if (msg.ShouldSerializeHour())
            ret.Hour = msg.Hour;
        else
            ret.Hour = source.Hour;

        if (msg.ShouldSerializeMinute())
            ret.Minute = msg.Minute;
        else
            ret.Minute = source.Minute;

        if (msg.ShouldSerializeSecond())
            ret.Second = msg.Second;
        else
            ret.Second = source.Second;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static ForwardDestination Merge(this ForwardDestination source, ForwardDestination msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new ForwardDestination();

        // A destination is replaced part by part: a msg that passes only the Number check keeps
        // source's FwdType and takes the new Number.
        if (msg.ShouldSerializeFwdType())
            ret.FwdType = msg.FwdType;
        else
            ret.FwdType = source.FwdType;

        if (msg.ShouldSerializeNumber())
            ret.Number = msg.Number;
        else
            ret.Number = source.Number;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static AvailableFPType Merge(this AvailableFPType source, AvailableFPType msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new AvailableFPType();

        // Each step reads only source and msg and writes a distinct property of ret, so the steps
        // could run in any order. The three AllCalls-style scalars and the six nested destinations
        // are all independent of one another.
        if (msg.ShouldSerializeNoAnswerTimeout())
            ret.NoAnswerTimeout = msg.NoAnswerTimeout;
        else
            ret.NoAnswerTimeout = source.NoAnswerTimeout;

        if (msg.ShouldSerializeRingMyMobile())
            ret.RingMyMobile = msg.RingMyMobile;
        else
            ret.RingMyMobile = source.RingMyMobile;

        if (msg.ShouldSerializeUsePhoneBusyStatus())
            ret.UsePhoneBusyStatus = msg.UsePhoneBusyStatus;
        else
            ret.UsePhoneBusyStatus = source.UsePhoneBusyStatus;

        if (msg.ShouldSerializeNoAnswerAllCalls())
            ret.NoAnswerAllCalls = msg.NoAnswerAllCalls;
        else
            ret.NoAnswerAllCalls = source.NoAnswerAllCalls;

        // Each of the six nested destinations follows the same three-way rule. If both sides have
        // it, the two are merged through the ForwardDestination overload. If only msg has it,
        // msg's object is used. If msg lacks it, source's object, possibly null, is kept.
        if (msg.NoAnswerExternal != null)
        {
            if (source.NoAnswerExternal != null)
                ret.NoAnswerExternal = source.NoAnswerExternal.Merge(msg.NoAnswerExternal);
            else
                ret.NoAnswerExternal = msg.NoAnswerExternal;
        }
        else
        {
            ret.NoAnswerExternal = source.NoAnswerExternal;
        }

        if (msg.NoAnswerInternal != null)
        {
            if (source.NoAnswerInternal != null)
                ret.NoAnswerInternal = source.NoAnswerInternal.Merge(msg.NoAnswerInternal);
            else
                ret.NoAnswerInternal = msg.NoAnswerInternal;
        }
        else
        {
            ret.NoAnswerInternal = source.NoAnswerInternal;
        }

        if (msg.ShouldSerializeBusyAllCalls())
            ret.BusyAllCalls = msg.BusyAllCalls;
        else
            ret.BusyAllCalls = source.BusyAllCalls;

        if (msg.BusyExternal != null)
        {
            if (source.BusyExternal != null)
                ret.BusyExternal = source.BusyExternal.Merge(msg.BusyExternal);
            else
                ret.BusyExternal = msg.BusyExternal;
        }
        else
        {
            ret.BusyExternal = source.BusyExternal;
        }

        if (msg.BusyInternal != null)
        {
            if (source.BusyInternal != null)
                ret.BusyInternal = source.BusyInternal.Merge(msg.BusyInternal);
            else
                ret.BusyInternal = msg.BusyInternal;
        }
        else
        {
            ret.BusyInternal = source.BusyInternal;
        }

        if (msg.ShouldSerializeNotRegisteredAllCalls())
            ret.NotRegisteredAllCalls = msg.NotRegisteredAllCalls;
        else
            ret.NotRegisteredAllCalls = source.NotRegisteredAllCalls;

        if (msg.NotRegisteredExternal != null)
        {
            if (source.NotRegisteredExternal != null)
                ret.NotRegisteredExternal = source.NotRegisteredExternal.Merge(msg.NotRegisteredExternal);
            else
                ret.NotRegisteredExternal = msg.NotRegisteredExternal;
        }
        else
        {
            ret.NotRegisteredExternal = source.NotRegisteredExternal;
        }

        if (msg.NotRegisteredInternal != null)
        {
            if (source.NotRegisteredInternal != null)
                ret.NotRegisteredInternal = source.NotRegisteredInternal.Merge(msg.NotRegisteredInternal);
            else
                ret.NotRegisteredInternal = msg.NotRegisteredInternal;
        }
        else
        {
            ret.NotRegisteredInternal = source.NotRegisteredInternal;
        }

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static AwayFPType Merge(this AwayFPType source, AwayFPType msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new AwayFPType();

        // Same scalar-then-nested shape as the available profile. InternalRule and ExternalRule
        // recurse into the overload for their type when both sides have them.
        if (msg.ShouldSerializeAllHoursInternal())
            ret.AllHoursInternal = msg.AllHoursInternal;
        else
            ret.AllHoursInternal = source.AllHoursInternal;

        if (msg.ShouldSerializeAllHoursExternal())
            ret.AllHoursExternal = msg.AllHoursExternal;
        else
            ret.AllHoursExternal = source.AllHoursExternal;

        if (msg.InternalRule != null)
        {
            if (source.InternalRule != null)
                ret.InternalRule = source.InternalRule.Merge(msg.InternalRule);
            else
                ret.InternalRule = msg.InternalRule;
        }
        else
        {
            ret.InternalRule = source.InternalRule;
        }

        if (msg.ExternalRule != null)
        {
            if (source.ExternalRule != null)
                ret.ExternalRule = source.ExternalRule.Merge(msg.ExternalRule);
            else
                ret.ExternalRule = msg.ExternalRule;
        }
        else
        {
            ret.ExternalRule = source.ExternalRule;
        }

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static BossSecretaryRule Merge(this BossSecretaryRule source, BossSecretaryRule msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new BossSecretaryRule();

        // Hours and Destination are nested and merge recursively. Enabled, AllowedDirectCalls,
        // CallType, Allowed and AdditionalSecretary are plain fields decided by msg's
        // ShouldSerialize checks.
        if (msg.ShouldSerializeAdditionalSecretary())
            ret.AdditionalSecretary = msg.AdditionalSecretary;
        else
            ret.AdditionalSecretary = source.AdditionalSecretary;

        if (msg.Hours != null)
        {
            if (source.Hours != null)
                ret.Hours = source.Hours.Merge(msg.Hours);
            else
                ret.Hours = msg.Hours;
        }
        else
        {
            ret.Hours = source.Hours;
        }

        if (msg.Destination != null)
        {
            if (source.Destination != null)
                ret.Destination = source.Destination.Merge(msg.Destination);
            else
                ret.Destination = msg.Destination;
        }
        else
        {
            ret.Destination = source.Destination;
        }

        if (msg.ShouldSerializeEnabled())
            ret.Enabled = msg.Enabled;
        else
            ret.Enabled = source.Enabled;

        if (msg.ShouldSerializeAllowedDirectCalls())
            ret.AllowedDirectCalls = msg.AllowedDirectCalls;
        else
            ret.AllowedDirectCalls = source.AllowedDirectCalls;

        if (msg.ShouldSerializeCallType())
            ret.CallType = msg.CallType;
        else
            ret.CallType = source.CallType;

        if (msg.ShouldSerializeAllowed())
            ret.Allowed = msg.Allowed;
        else
            ret.Allowed = source.Allowed;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static ExceptionFPType Merge(this ExceptionFPType source, ExceptionFPType msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new ExceptionFPType();
        // This is a repeated field, and the result holds only msg's Exceptions while
        // source.Exceptions is never read. The list is therefore fully replaced, and a msg with an
        // empty list yields an empty list. The ExceptionRule objects are added by reference.
        ret.Exceptions.AddRange(msg.Exceptions);

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static ExceptionRule Merge(this ExceptionRule source, ExceptionRule msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new ExceptionRule();

        // CallerId is a plain field. Hours and Destination use the nested rule, so an exception
        // rule update can change just the destination number and keep the existing hours.
        if (msg.ShouldSerializeCallerId())
            ret.CallerId = msg.CallerId;
        else
            ret.CallerId = source.CallerId;

        if (msg.Hours != null)
        {
            if (source.Hours != null)
                ret.Hours = source.Hours.Merge(msg.Hours);
            else
                ret.Hours = msg.Hours;
        }
        else
        {
            ret.Hours = source.Hours;
        }

        if (msg.Destination != null)
        {
            if (source.Destination != null)
                ret.Destination = source.Destination.Merge(msg.Destination);
            else
                ret.Destination = msg.Destination;
        }
        else
        {
            ret.Destination = source.Destination;
        }

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static ForwardingProfile Merge(this ForwardingProfile source, ForwardingProfile msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // NoUpdates returns the source object itself and FullUpdate returns the msg object itself,
        // not copies. Any ActionType not listed, including Inserted and Deleted, falls to the
        // default arm and keeps source. Only Updated builds a new profile field by field. In that
        // case Available, Away, DefaultHours and Exceptions recurse exactly like nested fields
        // elsewhere in this class.
        return msg.Action switch
        {
            ActionType.NoUpdates => source,
            ActionType.FullUpdate => msg,
            ActionType.Updated => new ForwardingProfile()
            {
                Action = msg.ShouldSerializeAction() ? msg.Action : source.Action,
                Id = msg.ShouldSerializeId() ? msg.Id : source.Id,
                Name = msg.ShouldSerializeName() ? msg.Name : source.Name,
                CustomMessage = msg.ShouldSerializeCustomMessage() ? msg.CustomMessage : source.CustomMessage,
                CustomName = msg.ShouldSerializeCustomName() ? msg.CustomName : source.CustomName,
                Available = msg.Available != null ? (source.Available != null ? source.Available.Merge(msg.Available) : msg.Available) : source.Available,
                Away = msg.Away != null ? (source.Away != null ? source.Away.Merge(msg.Away) : msg.Away) : source.Away,
                DefaultHours = msg.DefaultHours != null ? (source.DefaultHours != null ? source.DefaultHours.Merge(msg.DefaultHours) : msg.DefaultHours) : source.DefaultHours,
                Exceptions = msg.Exceptions != null ? (source.Exceptions != null ? source.Exceptions.Merge(msg.Exceptions) : msg.Exceptions) : source.Exceptions,
                BlockPush = msg.ShouldSerializeBlockPush() ? msg.BlockPush : source.BlockPush,
            },
            _ => source,
        };
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static ForwardingProfiles Merge(this ForwardingProfiles source, ForwardingProfiles msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // The list-level action controls everything. NoUpdates and FullUpdate return one of the
        // inputs whole, including its BossSecretary, and only Updated applies item-level changes.
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
                var ret = new ForwardingProfiles();
                // msg.Action is Updated on this path, so the result's Action is either Updated or
                // source's value, depending on msg's ShouldSerializeAction check.
                ret.Action = msg.ShouldSerializeAction() ? msg.Action : source.Action;

                // A non-empty msg list is read as a set of per-item changes applied on top of
                // source's items. An empty msg list means no item changes, and source's items are
                // carried over as they are in the else branch.
                if (msg.Items.Count != 0)
                {
                    var dic = new Dictionary<int, ForwardingProfile>();

                    // Dictionary.Add throws ArgumentException if two source items share an Id, so
                    // source must hold unique Ids. Keying by Id lets each change find its target
                    // without scanning the list.
                    foreach (var sourceItem in source.Items)
                        dic.Add(sourceItem.Id, sourceItem);

                    foreach (var msgItem in msg.Items)
                    {
                        var msgId = msgItem.Id;

                        // Example: source Ids 1, 2, 3 with msg items Id 2 Updated, Id 3 Deleted,
                        // Id 4 Inserted and Id 5 Updated gives 1, the merged 2, and 4. Id 5 is
                        // dropped because there is no existing entry to update. Changes are
                        // applied in msg order, so a later change to the same Id sees the earlier
                        // one's result. Item actions not listed, such as NoUpdates, leave the
                        // entry as it is.
                        switch (msgItem.Action)
                        {
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                // The indexer adds or overwrites. An Inserted for an Id already
                                // present replaces that entry instead of throwing, and a
                                // FullUpdate for an unknown Id adds it.
                                dic[msgId] = msgItem;
                                break;
                            case ActionType.Updated:
                                // GetValueOrDefault yields null for a missing Id. Because this
                                // item's own Action is Updated, target.Merge takes the
                                // field-by-field branch of the ForwardingProfile overload.
                                var target = dic.GetValueOrDefault(msgItem.Id);
                                if (target != null)
                                    dic[msgId] = target.Merge(msgItem);
                                break;
                            case ActionType.Deleted:
                                // Remove returns false and does nothing when the Id is absent, so
                                // a delete for an unknown item leaves the dictionary unchanged.
                                dic.Remove(msgItem.Id);
                                break;
                        }
                    }

                    // Items come out in the Dictionary's enumeration order, which .NET does not
                    // specify. Items may therefore not keep their position from source, and
                    // inserted ones have no guaranteed place.
                    ret.Items.AddRange(dic.Values);
                }
                else if (source.Items.Count > 0)
                {
                    // Source items are added by reference, so the result and source share the same
                    // ForwardingProfile objects.
                    ret.Items.AddRange(source.Items);
                }

                // BossSecretary is merged only on this Updated path and uses the same three-way
                // nested rule, independent of whether any items changed.
                ret.BossSecretary = msg.BossSecretary != null ? (source.BossSecretary != null ? source.BossSecretary.Merge(msg.BossSecretary) : msg.BossSecretary) : source.BossSecretary;
                return ret;
            // Any other list-level action value keeps source unchanged.
            default:
                return source;
        }
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static OfficeHoursFPType Merge(this OfficeHoursFPType source, OfficeHoursFPType msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new OfficeHoursFPType();

        // Both nested hour blocks use the three-way rule. An update carrying only AwayHours keeps
        // source's ExtSpecHours object.
        if (msg.ExtSpecHours != null)
        {
            if (source.ExtSpecHours != null)
                ret.ExtSpecHours = source.ExtSpecHours.Merge(msg.ExtSpecHours);
            else
                ret.ExtSpecHours = msg.ExtSpecHours;
        }
        else
        {
            ret.ExtSpecHours = source.ExtSpecHours;
        }

        if (msg.AwayHours != null)
        {
            if (source.AwayHours != null)
                ret.AwayHours = source.AwayHours.Merge(msg.AwayHours);
            else
                ret.AwayHours = msg.AwayHours;
        }
        else
        {
            ret.AwayHours = source.AwayHours;
        }

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static OfficeHoursRule Merge(this OfficeHoursRule source, OfficeHoursRule msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new OfficeHoursRule();

        // RuleHoursType is a plain field decided by the ShouldSerialize check, while Days below is
        // handled as a repeated field.
        if (msg.ShouldSerializeRuleHoursType())
            ret.RuleHoursType = msg.RuleHoursType;
        else
            ret.RuleHoursType = source.RuleHoursType;

        // Days comes from msg only and source.Days is not read. The rule's day list is therefore
        // replaced as a whole, and a msg with no days yields a rule with no days.
        ret.Days.AddRange(msg.Days);

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static TimeRange Merge(this TimeRange source, TimeRange msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new TimeRange();

        // Day is a plain field. From and To are nested and recurse, so changing only the end of a
        // range keeps source's From.
        if (msg.ShouldSerializeDay())
            ret.Day = msg.Day;
        else
            ret.Day = source.Day;

        if (msg.From != null)
        {
            if (source.From != null)
                ret.From = source.From.Merge(msg.From);
            else
                ret.From = msg.From;
        }
        else
        {
            ret.From = source.From;
        }

        if (msg.To != null)
        {
            if (source.To != null)
                ret.To = source.To.Merge(msg.To);
            else
                ret.To = msg.To;
        }
        else
        {
            ret.To = source.To;
        }

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static RequestUpdateFwdProfile Merge(this RequestUpdateFwdProfile source, RequestUpdateFwdProfile msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new RequestUpdateFwdProfile();

        // Update follows the nested rule through the overload for its type. TargetExtension is a
        // plain field decided by msg's ShouldSerialize check.
        if (msg.Update != null)
        {
            if (source.Update != null)
                ret.Update = source.Update.Merge(msg.Update);
            else
                ret.Update = msg.Update;
        }
        else
        {
            ret.Update = source.Update;
        }

        if (msg.ShouldSerializeTargetExtension())
            ret.TargetExtension = msg.TargetExtension;
        else
            ret.TargetExtension = source.TargetExtension;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static RequestGetFwdProfiles Merge(this RequestGetFwdProfiles source, RequestGetFwdProfiles msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new RequestGetFwdProfiles();

        // The only field is a plain one, so the result equals msg's TargetExtension when present
        // and source's otherwise.
        if (msg.ShouldSerializeTargetExtension())
            ret.TargetExtension = msg.TargetExtension;
        else
            ret.TargetExtension = source.TargetExtension;

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static ResponseGetFwdProfiles Merge(this ResponseGetFwdProfiles source, ResponseGetFwdProfiles msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var ret = new ResponseGetFwdProfiles();

        // Profiles recurses into the overload for its type when both responses carry one.
        // Otherwise whichever side is non-null is used, and source's value is kept when msg has
        // none.
        if (msg.Profiles != null)
        {
            if (source.Profiles != null)
                ret.Profiles = source.Profiles.Merge(msg.Profiles);
            else
                ret.Profiles = msg.Profiles;
        }
        else
        {
            ret.Profiles = source.Profiles;
        }

        return ret;
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static RequestUpdateFavorites Merge(this RequestUpdateFavorites source, RequestUpdateFavorites msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // The action values produce the same outcomes as in the other action-carrying overloads:
        // NoUpdates keeps source, FullUpdate takes msg, and unlisted values keep source.
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
                var ret = new RequestUpdateFavorites();
                ret.Action = msg.ShouldSerializeAction() ? msg.Action : source.Action;
                // On the Updated path ExtensionNumbers comes only from msg, so the result lists
                // exactly the numbers in the update, and source's numbers are not combined with
                // them.
                ret.ExtensionNumbers.AddRange(msg.ExtensionNumbers);
                return ret;
            default:
                return source;
        }
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static Registration Merge(this Registration source, Registration msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Registration follows the ForwardingProfile pattern. Only Updated builds a new object,
        // with ExpiresAt as the single nested field merged through its own overload.
        return msg.Action switch
        {
            ActionType.NoUpdates => source,
            ActionType.FullUpdate => msg,
            ActionType.Updated => new Registration()
            {
                Action = msg.ShouldSerializeAction() ? msg.Action : source.Action,
                Id = msg.ShouldSerializeId() ? msg.Id : source.Id,
                Contact = msg.ShouldSerializeContact() ? msg.Contact : source.Contact,
                SourceAddress = msg.ShouldSerializeSourceAddress() ? msg.SourceAddress : source.SourceAddress,
                UserAgent = msg.ShouldSerializeUserAgent() ? msg.UserAgent : source.UserAgent,
                ExpiresAt = msg.ExpiresAt != null ? (source.ExpiresAt != null ? source.ExpiresAt.Merge(msg.ExpiresAt) : msg.ExpiresAt) : source.ExpiresAt,
            },
            _ => source,
        };
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static Registrations Merge(this Registrations source, Registrations msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Same list algorithm as ForwardingProfiles, keyed by Registration Id, but with no extra
        // nested field after the items.
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
                var ret = new Registrations();
                ret.Action = msg.ShouldSerializeAction() ? msg.Action : source.Action;

                if (msg.Items.Count != 0)
                {
                    var dic = new Dictionary<int, Registration>();

                    // Duplicate Ids in source make Dictionary.Add throw ArgumentException.
                    foreach (var sourceItem in source.Items)
                        dic.Add(sourceItem.Id, sourceItem);

                    foreach (var msgItem in msg.Items)
                    {
                        var msgId = msgItem.Id;

                        // FullUpdate and Inserted add or overwrite, Updated merges only into an
                        // existing entry, and Deleted removes the entry if it exists. Any other
                        // item action leaves the entry unchanged.
                        switch (msgItem.Action)
                        {
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                dic[msgId] = msgItem;
                                break;
                            case ActionType.Updated:
                                var target = dic.GetValueOrDefault(msgItem.Id);
                                if (target != null)
                                    dic[msgId] = target.Merge(msgItem);
                                break;
                            case ActionType.Deleted:
                                dic.Remove(msgItem.Id);
                                break;
                        }
                    }

                    // Result order follows Dictionary enumeration and is not tied to source order.
                    ret.Items.AddRange(dic.Values);
                }
                else if (source.Items.Count > 0)
                {
                    // With no item changes in msg, source's registrations are reused by reference.
                    ret.Items.AddRange(source.Items);
                }

                return ret;
            default:
                return source;
        }
    }

    /// <summary>
    /// Merges <paramref name="msg"/> into <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source message object.</param>
    /// <param name="msg">The message object to merge.</param>
    /// <returns>Merged object</returns>
    public static VoiceMail Merge(this VoiceMail source, VoiceMail msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Same action handling as ForwardingProfile. On Updated, ReceivedAt and CallerContact are
        // the nested fields and recurse when both sides hold them, while the other fields,
        // including IsNew, IsArchived and HeardBy, are taken per msg's ShouldSerialize checks.
        return msg.Action switch
        {
            ActionType.NoUpdates => source,
            ActionType.FullUpdate => msg,
            ActionType.Updated => new VoiceMail()
            {
                Action = msg.ShouldSerializeAction() ? msg.Action : source.Action,
                Id = msg.ShouldSerializeId() ? msg.Id : source.Id,
                Folder = msg.ShouldSerializeFolder() ? msg.Folder : source.Folder,
                Filename = msg.ShouldSerializeFilename() ? msg.Filename : source.Filename,
                CallerId = msg.ShouldSerializeCallerId() ? msg.CallerId : source.CallerId,
                CallerName = msg.ShouldSerializeCallerName() ? msg.CallerName : source.CallerName,
                ReceivedAt = msg.ReceivedAt != null ? (source.ReceivedAt != null ? source.ReceivedAt.Merge(msg.ReceivedAt) : msg.ReceivedAt) : source.ReceivedAt,
                Duration = msg.ShouldSerializeDuration() ? msg.Duration : source.Duration,
                IsNew = msg.ShouldSerializeIsNew() ? msg.IsNew : source.IsNew,
                Transcription = msg.ShouldSerializeTranscription() ? msg.Transcription : source.Transcription,
                CallerContact = msg.CallerContact != null ? (source.CallerContact != null ? source.CallerContact.Merge(msg.CallerContact) : msg.CallerContact) : source.CallerContact,
                IsArchived = msg.ShouldSerializeIsArchived() ? msg.IsArchived : source.IsArchived,
                GroupBox = msg.ShouldSerializeGroupBox() ? msg.GroupBox : source.GroupBox,
                HeardBy = msg.ShouldSerializeHeardBy() ? msg.HeardBy : source.HeardBy,
            },
            _ => source,
        };
    }
}
