using System;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.CallForwarding;

/// <summary>
/// Each overload pairs one kind of setting with its value type: switchers take bool, custom texts
/// string, intervals int.
/// </summary>
public interface ICallForwardingSettingsUpdateService
{
    IObservable<OperationResult> UpdateValue(
        CallForwardingProfileInfo profileInfo,
        CallForwardingSwitcherSettingsType switcherSettingsType,
        bool value);

    IObservable<OperationResult> UpdateValue(
        CallForwardingProfileInfo profileInfo,
        CallForwardingCustomSettingsType customSettingsType,
        string value);

    /// <summary>
    /// NoAnswerTimeout values are bounded by the NoAnswerTimeout limits in CallForwardingLimits.
    /// </summary>
    IObservable<OperationResult> UpdateValue(
        CallForwardingProfileInfo profileInfo,
        CallForwardingIntervalSettingsType intervalSettingsType,
        int value);
}
