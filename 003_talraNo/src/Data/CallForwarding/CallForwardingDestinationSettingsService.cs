using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.Models.Common;
using _talraNo.Data.Contacts;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding
{
    /// <summary>
    /// Reads one forwarding destination (a single rule of one status profile) and turns it into the
    /// settings shown on its edit page.
    /// </summary>
    public sealed class
        CallForwardingDestinationSettingsService : CallForwardingBaseSettingsService,
            ICallForwardingDestinationSettingsService
    {
        private readonly Serilog.ILogger _logger;

        public CallForwardingDestinationSettingsService(
            ILocalizationService localizationService,
            INameFormatService nameFormatService,
            IMyPhoneManager myPhoneManager,
            IContactResolver contactResolver,
            IFwProfileParser fwProfileParser,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
            : base(localizationService, nameFormatService, myPhoneManager, contactResolver, fwProfileParser,
                schedulerProvider) =>
            _logger = loggerFactory.Get<CallForwardingDestinationSettingsService>();

        /// <summary>
        /// Throws at once on a null guid or extension, or on enum values outside their defined
        /// range, before any stream is built.
        /// </summary>
        public IObservable<OperationResult<CallForwardingDestinationSettingsInfo>> GetInfoStream(
            string profileGuid, string extension, FwProfileType statusType,
            CallForwardingDestinationSettingsType destinationSettingsType)
        {
            ArgumentNullException.ThrowIfNull(profileGuid);
            ArgumentNullException.ThrowIfNull(extension);
            EnumHelper.ThrowIfOutOfRange(statusType);
            EnumHelper.ThrowIfOutOfRange(destinationSettingsType);

            // A single Unit is the only trigger, so the info is built once per user info, unlike
            // the settings page, which takes a caller trigger stream.
            return CreateInfoStream(profileGuid, extension, Observable.Return(Unit.Default),
                currentUserInfo =>
                {
                    var forwardingDestinationInfo = GetForwardingDestination(
                        currentUserInfo, statusType, destinationSettingsType);
                    return ConvertToDestinationSettingsInfoStream(currentUserInfo, forwardingDestinationInfo);
                });
        }

        /// <summary>
        /// A null destination info passes through as null rather than ending the stream, so
        /// subscribers must handle null items.
        /// </summary>
        private IObservable<CallForwardingDestinationSettingsInfo> ConvertToDestinationSettingsInfoStream(
            CallForwardingCurrentUserInfo currentUserInfo, ForwardDestinationInfo forwardingDestinationInfo) =>
            GetDestinationInfoStream(currentUserInfo, forwardingDestinationInfo.Destination,
                    forwardingDestinationInfo.SameAsAllCalls)
                .Select(destinationInfo => destinationInfo != null
                    ? CreateDestinationSettingsInfo(currentUserInfo.ProfileGuid, destinationInfo.Type,
                        forwardingDestinationInfo)
                    : null);

        private static CallForwardingDestinationSettingsInfo CreateDestinationSettingsInfo(
            string profileGuid, CallForwardingDestinationType destinationType,
            ForwardDestinationInfo forwardingDestinationInfo) =>
            new(
                ProfileGuid: profileGuid,
                DestinationType: destinationType,
                Number: forwardingDestinationInfo.Destination.Number,
                IsVoiceMailEnabled: forwardingDestinationInfo.IsVoiceMailEnabled(),
                IsReboundEnabled: forwardingDestinationInfo.IsReboundEnabled(),
                IsCallDeflectionEnabled: forwardingDestinationInfo.IsCallDeflectionEnabled()
            );

        /// <summary>
        /// Active status types read the Available rules and all others read the Away rules; the
        /// settings type must match that split or the helper methods throw.
        /// </summary>
        private ForwardDestinationInfo GetForwardingDestination(
            CallForwardingCurrentUserInfo userInfo, FwProfileType statusType,
            CallForwardingDestinationSettingsType destinationSettingsType)
        {
            var forwardingProfile = GetForwardingProfile(userInfo.ExtensionInfo, userInfo.FwProfiles, statusType);
            return statusType.IsActive()
                ? GetFromAvailableFpType(destinationSettingsType, forwardingProfile.Available)
                : GetFromAwayFpType(destinationSettingsType, forwardingProfile.Away);
        }

        [SuppressMessage("ReSharper", "PatternAlwaysMatches", Justification = "Switch look better this way.")]
        private ForwardDestinationInfo GetFromAvailableFpType(
            CallForwardingDestinationSettingsType destinationSettingsType, AvailableFPType? availableFpType)
        {
            // availableFpType is used without a null check, so an active profile is expected to
            // always carry Available rules here.
            switch (destinationSettingsType)
            {
                // Only the internal rules carry a "same as all calls" flag; the external cases
                // always pass false.
                case CallForwardingDestinationSettingsType.NoAnswerInternal:
                    return new ForwardDestinationInfo(availableFpType.NoAnswerInternal,
                        SameAsAllCalls: availableFpType.NoAnswerAllCalls);
                case CallForwardingDestinationSettingsType.NoAnswerExternal:
                    return new ForwardDestinationInfo(availableFpType.NoAnswerExternal, SameAsAllCalls: false);
                case CallForwardingDestinationSettingsType.BusyOrUnregisteredInternal:
                    // Busy and not-registered are edited as one setting, and the update service
                    // always writes both with the same value; a difference only gets logged, and
                    // the busy rule is the one shown.
                    if (!Equals(availableFpType.BusyInternal, availableFpType.NotRegisteredInternal))
                    {
                        _logger.Warning(
                            "\"Busy\" and \"Not registered\" (internal) mismatch.\nBusy: {@BusyFwDestination}\nNot registered: {@NotRegFwDestination}",
                            availableFpType.BusyInternal, availableFpType.NotRegisteredInternal);
                    }

                    return new ForwardDestinationInfo(availableFpType.BusyInternal,
                        SameAsAllCalls: availableFpType.BusyAllCalls);
                case CallForwardingDestinationSettingsType.BusyOrUnregisteredExternal:
                    if (!Equals(availableFpType.BusyExternal, availableFpType.NotRegisteredExternal))
                    {
                        _logger.Warning(
                            "\"Busy\" and \"Not registered\" (external) mismatch.\nBusy: {@BusyFwDestination}\nNot registered: {@NotRegFwDestination}",
                            availableFpType.BusyExternal, availableFpType.NotRegisteredExternal);
                    }

                    return new ForwardDestinationInfo(availableFpType.BusyExternal, SameAsAllCalls: false);
                default:
                    // Reached when an inactive settings type (Internal or External) is asked for
                    // on an active status.
                    throw new InvalidOperationException("Only active types are allowed.");
            }
        }

        [SuppressMessage("ReSharper", "PatternAlwaysOfType", Justification = "I think it's more obvious this way.")]
        private static ForwardDestinationInfo GetFromAwayFpType(
            CallForwardingDestinationSettingsType destinationSettingsType, AwayFPType awayFpType) =>
            destinationSettingsType switch
            {
                CallForwardingDestinationSettingsType.Internal =>
                    new ForwardDestinationInfo(awayFpType.InternalRule, SameAsAllCalls: false),
                CallForwardingDestinationSettingsType.External =>
                    new ForwardDestinationInfo(awayFpType.ExternalRule, SameAsAllCalls: false),
                _ => throw new InvalidOperationException("Only inactive types are allowed.")
            };

        /// <summary>
        /// Compares only the type and the number, so two destinations that differ in any other
        /// field still count as equal here.
        /// </summary>
        private static bool Equals(ForwardDestination left, ForwardDestination right) =>
            left.FwdType == right.FwdType && left.Number == right.Number;
    }
}
