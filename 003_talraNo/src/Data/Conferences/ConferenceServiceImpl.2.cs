/*
 * Turns phone session state into conference data for display: a live list of conferences with
 * localized titles and active-participant counts, a title stream for a single conference, and
 * requests that merge local calls into a conference. Each stream starts from the session for a
 * profile, and a null session yields an empty list or an empty name. Whether the user owns a
 * conference is decided by comparing the user's number from MyInfoStream with the conference's PIN
 * or owner extension. CreatePrivateConf sends one join request per call and, once all have
 * answered, fails with an AggregateException if any of them failed.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.LocConnection;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Linq;
using ConferenceCategory = _talraNo.Telephony.ConferenceCategory;

namespace _talraNo.Data.Conferences;

class ConferenceServiceImpl : IConferenceService
{
    private readonly IMyPhoneManager _myPhone;
    private readonly ILocalizationService _locService;
    private readonly IContactResolver _contactResolver;
    private readonly INameFormatService _nameFormatService;

    public ConferenceServiceImpl(
        IMyPhoneManager myPhoneManager,
        ILocalizationService locService,
        IContactResolver contactResolver,
        INameFormatService nameFormatService)
    {
        _myPhone = myPhoneManager;
        _locService = locService;
        _contactResolver = contactResolver;
        _nameFormatService = nameFormatService;
    }

    public IObservable<ReadOnlyList<Conference>> GetConferencesStream(string profileGuid)
    {
        // SwitchMap drops the inner stream of the previous session whenever a new session is
        // emitted, so conference lists from a stale session are not mixed in.
        return _myPhone.GetSession(profileGuid)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    return Observable.Return(ReadOnlyList<Conference>.Empty);
                }

                // Take(1) means only the first number reported for the user is used; a later
                // change of the user's number does not retitle conferences until the session
                // itself is re-emitted.
                return session.State.MyInfoStream.Take(1).SwitchMap(myInfo =>
                {
                    string myNumber = myInfo.Number;

                    return session.State.ConferencesStream.Select(
                        confs => confs.Items.Select(conf =>
                        {
                            string name;
                            if (IsMyPrivateConf(conf.PinCode, myNumber))
                            {
                                name = _locService.GetString("t_YourPrivateConfTitle/Text");
                            }
                            else if (IsMyAddHocConf(conf.PinCode, myNumber, conf.ScheduleID, conf.OwnedBy))
                            {
                                name = _locService.GetString("t_YourAdHocConfTitle/Text");
                            }
                            else
                            {
                                name = conf.Name;
                            }

                            // Participants still dialing or ringing are excluded from the count;
                            // an unknown status throws and ends this stream with an error.
                            int partCount = conf.Participants.Items.Count(participant => IsActiveParticipant(participant.Status));

                            return new Conference(conf.Id, name, partCount);
                        }).ToReadOnlyList());
                });
            })
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Example: pin "*101" with extension "101" is private to the user; pin "101" or "*1010" is
    /// not. An empty pin fails StartsWith and returns false.
    /// </summary>
    private static bool IsMyPrivateConf(string pin, string myExtNumber)
    {
        return pin.StartsWith('*') && pin.AsSpan(1).SequenceEqual(myExtNumber.AsSpan());
    }

    /// <summary>
    /// A schedule id of 0 marks an unscheduled conference. The private check is excluded so a
    /// conference matching both rules gets the private title.
    /// </summary>
    private static bool IsMyAddHocConf(string pin, string myExtNumber, int scheduleId, string ownedBy)
    {
        return scheduleId == 0 && myExtNumber == ownedBy && !IsMyPrivateConf(pin, myExtNumber);
    }

    public IObservable<string> GetName(string profileGuid, Telephony.LocConnection.Conference conf)
    {
        // Regular and Scheduled conferences need no session, so their titles are returned at once.
        if (conf.Category == ConferenceCategory.Regular)
        {
            return Observable.Return(string.Empty);
        }

        if (conf.Category == ConferenceCategory.Scheduled)
        {
            return Observable.Return(_locService.GetString("t_ScheduledConfTitle/Text", conf.ConfName));
        }

        return _myPhone.GetSession(profileGuid).SwitchMap(session =>
        {
            if (session == null)
            {
                return Observable.Return(string.Empty);
            }

            // Unlike GetConferencesStream there is no Take(1) here, so the title is recomputed
            // whenever the user's info changes.
            return session.State.MyInfoStream.SwitchMap(myInfo =>
            {
                if (conf.OwnerExtension == myInfo.Number)
                {
                    // Only the two ad-hoc categories are expected here; any other category throws
                    // inside the stream and reaches the subscriber as an error.
                    var key = conf.Category switch
                    {
                        ConferenceCategory.AdHocPublic  => "t_YourAdHocConfTitle/Text",
                        ConferenceCategory.AdHocPrivate => "t_YourPrivateConfTitle/Text",
                        _ => throw new Exception("Unexpected owner extension")
                    };

                    return Observable.Return(_locService.GetString(key));
                }

                return _contactResolver.ResolveNumber(profileGuid, conf.OwnerExtension)
                                       .SwitchMap(contact =>
                                                  {
                                                      // The family-name-first preference is read once for
                                                      // each resolved contact.
                                                      return _nameFormatService.CreateIsFamilyFirstStream(profileGuid)
                                                                               .Take(1)
                                                                               .Select(isFamilyNameFirst =>
                                                                                       {
                                                                                           // Falls back to the owner extension when the
                                                                                           // contact's display name is null or empty; when no
                                                                                           // contact is resolved, name stays null.
                                                                                           string name = contact?.GetDisplayName(isFamilyNameFirst)
                                                                                                                 .IfNullOrEmpty(conf.OwnerExtension) ?? null;

                                                                                           var key = conf.Category switch
                                                                                           {
                                                                                               ConferenceCategory.AdHocPublic  => "t_AdHocConfTitle/Text",
                                                                                               ConferenceCategory.AdHocPrivate => "t_PrivateConfTitle/Text",
                                                                                               _ => throw new Exception("Unexpected owner extension")
                                                                                           };

                                                                                           return _locService.GetString(key, name);
                                                                                       });
                                                  });
            });
        });
    }

    public IObservable<Unit> CreatePrivateConf(string profileGuid, bool isConference, params int[] lcIds)
    {
        if (lcIds.IsEmpty())
        {
            throw new ArgumentException("Local connection ids must be not empty", nameof(lcIds));
        }

        // The first id is handled separately below. Example: isConference false with ids [5, 7, 9]
        // gives 5 with OtherConnection, then 7 and 9 with NewConference. With isConference true, 5
        // gets no request and only 7 and 9 are joined to the existing conference.
        var requests = lcIds.Skip(1)
                            .Select(lcId =>
                                        new RequestJoinCallParticipantsToConference
                                        {
                                            IsLocal = true,
                                            LocalConnectionId = lcId,
                                            Participants = isConference
                                                               ? OptConnectParticipant.ExistingConference
                                                               : OptConnectParticipant.NewConference
                                        });

        if (!isConference)
        {
            var firstReq = new RequestJoinCallParticipantsToConference
            {
                IsLocal = true,
                LocalConnectionId = lcIds.First(),
                Participants = OptConnectParticipant.OtherConnection
            };

            requests = requests.Prepend(firstReq);
        }

        // The requests sequence is lazy, so it is enumerated again for each session emitted here.
        return _myPhone.ConnectedSessionOrErrorStream(profileGuid)
                       .SwitchMap(session =>
                       {
                           // A single id with isConference true produces no requests, and the
                           // stream completes without emitting.
                           if (requests.None())
                           {
                               return Observable.Empty<Unit>();
                           }

                           // ToResult turns each request's outcome into a value, so one failing
                           // request does not cut the others short; Zip then combines one result
                           // from each, and any failure is raised afterwards with all collected
                           // errors.
                           return requests.Select(request =>
                                                      session.PerformRequest(request.ToGm()).ToResult())
                                          .Zip()
                                          .Select(results =>
                                                  {
                                                      if (results.Any(result => result.IsFailure()))
                                                      {
                                                          throw new AggregateException("Errors occurred during creating of the private conference",
                                                                                       results.SelectNotNull(result => result.GetError()));
                                                      }

                                                      return Unit.Default;
                                                  });
                       });
    }

    /// <summary>
    /// The explicit arms are matched before the relational one, so AlreadyConnected and NewJoint
    /// count as active wherever they sit in the enum. Any status below Dialing is active, Dialing
    /// and Ringing are not, and any other value throws.
    /// </summary>
    private static bool IsActiveParticipant(ConferenceParticipantStatus status)
    {
        var isActive = status switch
        {
            ConferenceParticipantStatus.AlreadyConnected => true,
            ConferenceParticipantStatus.NewJoint => true,
            < ConferenceParticipantStatus.Dialing => true,
            ConferenceParticipantStatus.Dialing => false,
            ConferenceParticipantStatus.Ringing => false,
            _ => throw new ArgumentException("Unknown participant status " + status)
        };

        return isActive;
    }
}
