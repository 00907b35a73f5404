using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.BossSecretary;

using MyPhone.Notifications;

public sealed class BossSecretarySettingsService : IBossSecretarySettingsService
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;

    public BossSecretarySettingsService(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
    }

    public IObservable<OperationResult<BossSecretarySettings>> GetSettingsStream()
    {
        // SwitchMap drops the previous profile's session and info streams when the active profile
        // changes, so settings never mix accounts.
        return _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid =>
            {
                if (currentProfileGuid is null)
                {
                    return Observable.Return(BossSecretarySettings.Disabled);
                }

                return _myPhoneManager.GetSession(currentProfileGuid)
                    .SwitchMap(currentSession =>
                    {
                        // A missing session or one without the capability yields Disabled instead
                        // of an error.
                        if (currentSession is null || !currentSession.Capabilities.CanUseBossSecretary)
                        {
                            return Observable.Return(BossSecretarySettings.Disabled);
                        }

                        // Each new user info snapshot is mapped again, so server-side changes
                        // reach subscribers without a new subscription.
                        return _myPhoneManager.MyInfoOrNullStream(currentProfileGuid)
                            .Select(currentUserInfo =>
                            {
                                if (currentUserInfo is null)
                                {
                                    return BossSecretarySettings.Disabled;
                                }

                                BossSecretaryRule? rule = currentUserInfo.MyProfiles.BossSecretary;

                                if (rule is null)
                                {
                                    return BossSecretarySettings.Disabled;
                                }

                                return new BossSecretarySettings(rule.Allowed, rule.Enabled);
                            });
                    })
                    .DistinctUntilChanged();
            })
            .ToOperationResultWithValue();
    }

    public IObservable<OperationResult> ToggleBossSecretaryAvailability()
    {
        // Only the current profile, session and user info are read once, so the toggle sends a
        // single request and completes.
        return _profileRegistry.GetActiveProfileGuidStream()
            .Take(1)
            .SwitchMap(currentProfileGuid =>
            {
                if (currentProfileGuid is null)
                {
                    // No active profile completes as success without sending anything; the same
                    // holds when the session or capability is missing.
                    return Observable.Return(Unit.Default);
                }

                return _myPhoneManager.GetSession(currentProfileGuid)
                    .Take(1)
                    .SwitchMap(currentSession =>
                    {
                        if (currentSession is null || !currentSession.Capabilities.CanUseBossSecretary)
                        {
                            return Observable.Return(Unit.Default);
                        }

                        return currentSession.State.MyInfoStream
                            .Take(1)
                            .SwitchMap(currentUserInfo =>
                            {
                                // Only Enabled is set, inverted from the current value; Allowed is
                                // left to the server.
                                RequestUpdateFwdProfile request = new()
                                {
                                    Update = new ForwardingProfiles
                                    {
                                        Action = ActionType.Updated,
                                        BossSecretary = new BossSecretaryRule
                                        {
                                            Enabled = !currentUserInfo.MyProfiles.BossSecretary.Enabled
                                        }
                                    }
                                };

                                return currentSession.PerformRequest(request.ToGm())
                                    .Select(_ => Unit.Default);
                            });
                    });
            })
            .Take(1)
            .ToOperationResult();
    }
}
