using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Greeting;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.OverrideOfficeHours.UI;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using GmDateTime = MyPhone.Notifications.DateTime;
using GroupInfo = _talraNo.Data.Network.MyPhone.State.GroupInfo;

namespace _talraNo.Data.OverrideOfficeHours;

public class OverrideOfficeHoursServiceImpl(
    ICustomPromptsApiService _customPromptsApiService,
    IMyPhoneManager _myPhoneManager) : IOverrideOfficeHoursService, IPromptCallService
{
    public IObservable<ImmutableArray<Department>> GetDepartments(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid).SwitchMap(session =>
        {
            if (session == null)
            {
                // With no connected session the stream emits an empty list instead of an error;
                // SwitchMap drops the previous session's request when the session changes.
                return Observable.Return(ImmutableArray<Department>.Empty);
            }

            var request = new RequestGetGroupInfos().ToGm();
            return session.PerformRequest(request).Select(gm =>
            {
                var groupInfos = gm.GroupInfos;
                // A reply without group infos is some other message, so it surfaces as a failed
                // request naming the message it got.
                if (groupInfos == null)
                {
                    throw new RequestFailedException(request.MessageId,
                        $"Unexpected response \"{gm.GetMsgName()}\" [{gm.MessageId}]", null);
                }

                return groupInfos.Groups.Select(group => new Department(group.Id, group.Name, group.IsPrimaryGroup,
                        GroupInfo.ConvertToOverridingMode(group.CurrentGroupHours),
                        DateTimeUtils.ToDateTimeOffset(group.OverrideExpiresAt)))
                    .ToImmutableArray();
            });
        });
    }

    public IObservable<DownloadProgress> UploadCustomPrompts(string profileGuid, string filePath, string fileName)
    {
        return _customPromptsApiService.UploadCustomPrompts(profileGuid, filePath, fileName);
    }

    public IObservable<ImmutableArray<CustomPromptFile>> GetPrompts(string profileGuid)
    {
        return GetPrompts(profileGuid, null);
    }

    public IObservable<ImmutableArray<CustomPromptFile>> GetPrompts(string profileGuid, string selectedFileName)
    {
        // With no selected name, the first file is marked selected (index 0). Otherwise the file
        // whose name equals the selected name plus the .wav ending, ignoring case, is marked, and
        // it may be none.
        return _customPromptsApiService.GetCustomPrompts(profileGuid).Select(files => files
            .Select((file, index) => string.IsNullOrEmpty(selectedFileName)
                ? new CustomPromptFile(file.Filename, file.FileLink, file.CanBeDeleted, index == 0)
                : new CustomPromptFile(file.Filename, file.FileLink, file.CanBeDeleted,
                    file.Filename.Equals(selectedFileName.AddWavToFileName(),
                        StringComparison.CurrentCultureIgnoreCase)))
            .ToImmutableArray());
    }

    public IObservable<Unit> DeletePrompt(string profileGuid, string fileName)
    {
        return _customPromptsApiService.DeleteCustomPrompt(profileGuid, fileName);
    }

    public IObservable<Unit> CallForPrompt(string profileGuid, string fileName)
    {
        return _myPhoneManager.MyInfoOrError(profileGuid).SwitchMap(myInfo =>
        {
            // The call request takes the name with its .wav ending, while callers pass the bare
            // name.
            var promptFileName = fileName.AddWavToFileName();
            // The playback call rings the user's own number, taken from MyInfo.
            return _customPromptsApiService.PromptCall(profileGuid, myInfo.Number, promptFileName).SelectUnit();
        });
    }

    public IObservable<Unit> Save(string profileGuid, OfficeHoursForwardingRule forwardingRule)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(session =>
        {
            var request = RuleToRequest(forwardingRule);
            return session.PerformRequest(request.ToGm());
        }).SelectUnit();
    }

    private static RequestUpdateGroup RuleToRequest(OfficeHoursForwardingRule forwardingRule)
    {
        // The expiry is counted from the moment of saving in UTC, not from when the rule was
        // picked.
        var expiresAt = ConvertToExpiredDataTime(forwardingRule.Duration);
        // Copied field by field to seconds; any fraction of a second is lost.
        var overrideExpiresAt = new GmDateTime
        {
            Second = expiresAt.Second,
            Hour = expiresAt.Hour,
            Minute = expiresAt.Minute,
            Day = expiresAt.Day,
            Month = expiresAt.Month,
            Year = expiresAt.Year
        };
        var hoursMode = GroupInfo.ConvertToHoursMode(forwardingRule.ModeType);

        switch (forwardingRule.CustomDestination)
        {
            // Busy and Prompt both send FD_Disconnect. Only DisableCustomPrompt and CustomPrompt
            // tell them apart: Busy sets the prompt off, Prompt sets it on with the file name.
            case ICustomDestination.SendBusy:
                return new RequestUpdateGroup
                {
                    IdGroup = forwardingRule.GroupId,
                    CurrentGroupHours = hoursMode,
                    CustomOperator = new ForwardDestination { FwdType = ForwardDestinationType.FDDisconnect },
                    DisableCustomPrompt = true,
                    OverrideExpiresAt = overrideExpiresAt
                };
            case ICustomDestination.Prompt prompt:
                return new RequestUpdateGroup
                {
                    IdGroup = forwardingRule.GroupId,
                    CurrentGroupHours = hoursMode,
                    CustomOperator = new ForwardDestination { FwdType = ForwardDestinationType.FDDisconnect },
                    DisableCustomPrompt = false,
                    CustomPrompt = prompt.FileName,
                    OverrideExpiresAt = overrideExpiresAt
                };
            // The same number is sent as voicemail or as an internal extension, depending on
            // IsVoiceMail.
            case ICustomDestination.Dn dn:
                return new RequestUpdateGroup
                {
                    IdGroup = forwardingRule.GroupId,
                    CurrentGroupHours = hoursMode,
                    CustomOperator = new ForwardDestination
                    {
                        Number = dn.Number,
                        FwdType = dn.IsVoiceMail
                            ? ForwardDestinationType.FDVoiceMail
                            : ForwardDestinationType.FDInternal
                    },
                    DisableCustomPrompt = true,
                    OverrideExpiresAt = overrideExpiresAt
                };
            // Any other destination type sends only the mode and expiry, with no operator and no
            // prompt settings.
            default:
                return new RequestUpdateGroup
                {
                    IdGroup = forwardingRule.GroupId,
                    CurrentGroupHours = hoursMode,
                    OverrideExpiresAt = overrideExpiresAt
                };
        }
    }

    /// <summary>
    /// Unknown durations throw, so a new enum value needs a case here. OneMonth uses calendar
    /// months: Jan 31 plus one month is Feb 28 or 29.
    /// </summary>
    private static DateTimeOffset ConvertToExpiredDataTime(OverridingDurationType duration)
    {
        var now = DateTimeOffset.UtcNow;
        return duration switch
        {
            OverridingDurationType.FifteenMinutes => now.AddMinutes(15),
            OverridingDurationType.ThirtyMinutes => now.AddMinutes(30),
            OverridingDurationType.OneHour => now.AddHours(1),
            OverridingDurationType.TwoHours => now.AddHours(2),
            OverridingDurationType.TwelveHours => now.AddHours(12),
            OverridingDurationType.OneDay => now.AddDays(1),
            OverridingDurationType.TwoDays => now.AddDays(2),
            OverridingDurationType.OneWeek => now.AddDays(7),
            OverridingDurationType.TwoWeeks => now.AddDays(14),
            OverridingDurationType.ThreeWeeks => now.AddDays(21),
            OverridingDurationType.OneMonth => now.AddMonths(1),
            _ => throw new ArgumentOutOfRangeException(nameof(duration), duration, null)
        };
    }
}
