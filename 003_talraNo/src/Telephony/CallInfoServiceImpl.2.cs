/*
 * Builds the reactive streams that describe one call for display and control: who is on the other
 * end, when the call became active, merging into a private conference, diverting, and which call
 * actions are currently available. Each public method takes the call's own observables (local
 * connection, core info, call state, merge call) and combines them with per-profile streams from
 * the phone manager, contact resolver, conference service and avatar repository. Caller data for
 * every case passes through ToCallInfo. The static helpers derive capability flags from the latest
 * combined values. Name-order and prepend-name settings come from the connected session's system
 * parameters, and fall back to false when there is no session.
 */
using _talraNo.Data;
using _talraNo.Data.Contacts;
using _talraNo.Data.Conferences;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using System.Reactive;
using _talraNo.Telephony.Core;
using Serilog;

namespace _talraNo.Telephony
{
  using System;
  using System.Linq;
  using System.Reactive.Linq;
  using Phones;

  /// <summary>
  /// Holds only the injected services. Everything specific to a call arrives as method arguments
  /// and lives inside the returned observables.
  /// </summary>
  internal class CallInfoServiceImpl : ICallInfoService
  {
    private ILocalizationService localizationService;
    private IMyPhoneManager myPhoneManager;
    private IAvatarsRepository avatarsRepository;
    private IContactResolver contactResolver;
    private IConferenceService conferenceService;
    private ISchedulerProvider schedulerProvider;
    private ILocalConnectionService localConnectionService;
    private IPhoneDeviceSelector phoneDeviceSelector;

    public CallInfoServiceImpl(ILocalizationService _localizationService,
      IMyPhoneManager _myPhoneManager, IAvatarsRepository _avatarsRepository,
      IContactResolver _contactResolver,
      IConferenceService _conferenceService, ISchedulerProvider _schedulerProvider,
      ILocalConnectionService _lcService, IPhoneDeviceSelector _phoneDeviceSelector)
    {
      localizationService = _localizationService;
      myPhoneManager = _myPhoneManager;
      avatarsRepository = _avatarsRepository;
      contactResolver = _contactResolver;
      conferenceService = _conferenceService;
      schedulerProvider = _schedulerProvider;
      localConnectionService = _lcService;
      phoneDeviceSelector = _phoneDeviceSelector;
    }

    /// <summary>
    /// CombineLatest emits nothing until all five inputs have produced a value. After that, any
    /// change restarts the inner lookup through SwitchMap, which drops a resolution still in
    /// flight. Bursts of results are throttled to 300 ms on the main scheduler, and only the last
    /// value of a burst is delivered.
    /// </summary>
    public IObservable<CallInfo> CreateCallInfoStream(string profileGuid, IObservable<LocConnection?> lcStream,
      IObservable<CoreCallInfo?> coreInfoStream, ILogger logger)
    {
      IObservable<bool> isFamilyNameFirstStream = CreateFistLastSettingStream(profileGuid);
      IObservable<bool> isPrependNameStream = CreateAppendPrependSettingStream(profileGuid);
      IObservable<string> myNumberStream = CreateMyNumberStream(profileGuid);

      return
        lcStream
          .CombineLatest(coreInfoStream, myNumberStream, isFamilyNameFirstStream, isPrependNameStream,
            (lc, callInfo, myNumber, isFamilyNameFirst, preppendName) => (lc, callInfo, myNumber, isFamilyNameFirst, preppendName))
          .SwitchMap(lc2callInfo =>
          {
            Direction direction;
            var (lc, callInfo, myNumber, isFamilyNameFirst, preppendName) = lc2callInfo;
            // When there is neither a local connection nor core info, or the own number is not
            // known yet, Never keeps this inner stream silent without completing. The previously
            // emitted CallInfo then stays current until the inputs change.
            if ((lc == default && callInfo == default) || myNumber.IsEmpty())
            {
              return Observable.Never<CallInfo>();
            }

            // The local connection's number wins over the core info's. For example, with lc number
            // "101" and core number "102", "101" is resolved.
            string numberToResolve = lc?.Other.Number ?? callInfo?.Number ?? string.Empty;
            // Conference legs and calls with no number skip contact resolution entirely.
            bool shouldBeResolved = lc?.Conf == default && numberToResolve.IsNotEmpty(); 
            LcCallInfo? lcInfo = null;
            if (lc != null)
            {
              lcInfo = new LcCallInfo(lc.Other.Name, lc.Other.Number, lc.CrmUrl);
            }

            // Core info dictates the direction when present. It is only derived from the local
            // connection when core info is missing. The guard above has already returned when both
            // are missing, so one of these branches always matches.
            if (callInfo != default)
            {
              direction = callInfo.Direction;
            }
            else if (lc != null)
            {
              direction = GetDirection(lc, myNumber);
            }
            else
            {
              throw new Exception("Illegal state of the call");
            }

            if (shouldBeResolved)
            {
              // A resolver error is replaced by ResolutionResult.Failure, so the call is still
              // shown, just without a contact. AvatarLoader may emit twice, first with an empty
              // path and then with the stored one. Each emission yields a CallInfo, and
              // consecutive equal ones are dropped.
              return
                contactResolver.ResolveNumber(profileGuid, numberToResolve, true, true)
                  .Select(contact => new ResolutionResult(true, contact))
                  .OnErrorReturnItem(ResolutionResult.Failure, e =>
                  {
                    logger.Error("Failed to resolve {Number}", numberToResolve);
                  })
                  .SwitchMap(resolveResult =>
                    AvatarLoader(profileGuid, logger, resolveResult)
                      .Select(avatar => (resolveResult, avatar)))
                  .Select(data =>
                    ToCallInfo(direction, callInfo, lcInfo,
                      data.resolveResult.Completed, data.resolveResult.Contact, null, data.avatar.path, data.avatar.uri,
                      isFamilyNameFirst, preppendName)
                  )
                  .DistinctUntilChanged();
            }

            // Conference legs show the conference name, with no picture. Every name the conference
            // service emits produces a fresh CallInfo.
            if (lc?.Conf != default)
            {
              return
                conferenceService.GetName(profileGuid, lc.Conf)
                  .Select(name =>
                  {
                    var conference = new ConfInfo(name, lc.Conf.ConferenceStateId);
                    return ToCallInfo(direction, callInfo, lcInfo,
                      false, default, conference, string.Empty, default, isFamilyNameFirst, preppendName);
                  });
            }

            // Covers calls that need neither resolution nor a conference name, such as a call with
            // an empty number. The result is a single CallInfo marked as not resolved.
            return Observable.Return(ToCallInfo(direction, callInfo, lcInfo, false, default, default,
              string.Empty, default, isFamilyNameFirst, preppendName));
          })
          .DistinctUntilChanged()
          .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main, false);
    }

    /// <summary>
    /// Emits an empty string while the own extension info is null. That empty value holds back
    /// CreateCallInfoStream through its guard.
    /// </summary>
    private IObservable<string> CreateMyNumberStream(string profileGuid)
    {
      return 
        myPhoneManager
          .MyInfoOrNullStream(profileGuid)
          .Select(myInfo => myInfo?.Number ?? string.Empty)
          .DistinctUntilChanged();
    }

    /// <summary>
    /// Explicit IsIncoming values are taken as given. When IsIncoming is null, the call counts as
    /// incoming only if the other party's Dn equals the own number and the connection is ringing.
    /// For example, Dn "100", own number "100" and Ringing gives Incoming, while the same Dn in
    /// Connected gives Outgoing.
    /// </summary>
    private static Direction GetDirection(LocConnection lc, string myNumber)
    {
      // standard value for IsIncoming does not exist
      if (lc.IsIncoming == null)
      {
        if (lc.Other.Dn == myNumber && lc.ConnectionStatus == LocConnection.Status.Ringing)
        {
          return Direction.Incoming;
        }
        else
        {
          return Direction.Outgoing;
        }
      }
      else if (lc.IsIncoming == true)
      {
        return Direction.Incoming;
      }
      else
      {
        return Direction.Outgoing;
      }
    }
    
    /// <summary>
    /// Emits null right away, then the UTC time at which the status first turns Active. Take(1)
    /// ignores later transitions such as hold and resume. The inner Return followed by Never keeps
    /// the stream open after the timestamp, because SwitchMap completes only once its current inner
    /// sequence completes.
    /// </summary>
    public IObservable<DateTime?> CreateActivationTimeStream(IObservable<CallState> callStateStream)
    {
      return
        callStateStream
          .Select(state => state.Status)
          .DistinctUntilChanged()
          .Where(status => status == CallStatus.Active)
          .Take(1)
          .SwitchMap(_ =>
            Observable.Return(Unit.Default)
              .Concat(Observable.Never<Unit>()))
          .Select(_ => (DateTime?)DateTime.UtcNow)
          .StartWith((DateTime?)null);
    }

    /// <summary>
    /// For each merge call, the chain reads the own number once and checks the merge call's first
    /// state. If that state is already Disconnected, it fails. Otherwise it waits until both legs
    /// qualify and then creates a private conference. Each attempt's outcome is delivered as a
    /// Result&lt;string&gt;. Replay(1) with RefCount shares one subscription among subscribers and
    /// gives late subscribers the last result.
    /// </summary>
    public IObservable<Result<string>> CreateConferenceHandlingStream(string profileGuid, string callId,
      IObservable<ICall?> confCallStream, IObservable<LocConnection?> lcStream, ILogger logger)
    {
      return
        confCallStream
          .SwitchMap(call =>
            myPhoneManager.MyInfoOrError(profileGuid)
              .Select(myInfo => myInfo.Number)
              .Take(1)
              .SwitchMap(myNumber =>
                call.GetCallStateStream()
                  .Select(state => state.Status != CallStatus.Disconnected)
                  .Take(1)
                  .SwitchMap(callIsAlive =>
                  {
                    if (!callIsAlive)
                    {
                      throw new Exception("Call has has been already disconnected");
                    }
            
                    return
                      ObservableEx.CombineLatest(lcStream, call.LcStream)
                        .Where(lcSet =>
                        {
                          var (lc, mergingLc) = lcSet;
                          if (lc == null || mergingLc == null)
                          {
                            return false;
                          }

                          // Both legs must allow Transfer and be Connected. Take(1) means the
                          // merge is attempted at most once per merge call, even if the legs
                          // change state afterwards.
                          return lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) &&
                                lc.ConnectionStatus == LocConnection.Status.Connected &&
                                mergingLc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) &&
                                mergingLc.ConnectionStatus == LocConnection.Status.Connected;
                        })
                        .Take(1)
                        .SwitchMap(lcSet =>
                        {
                          var (lc, mergingLc) = lcSet;
                          // Only two combinations pass: neither leg is in a conference, or only
                          // this leg is. Any combination where the merging leg is already in a
                          // conference is rejected with an error.
                          if (lc.Conf != default && mergingLc.Conf != default)
                          {
                            throw new Exception("Attempt to merge two conferences");
                          }

                          if (lc.Conf == default && mergingLc.Conf != default)
                          {
                            throw new Exception("Attempt to merge a regular confStateId and the conference");
                          }

                          bool isConf = lc.Other.Type == NumberType.Conference;
                          var createPrivateConf = conferenceService.CreatePrivateConf(profileGuid, isConf,
                            lc.Id, mergingLc.Id);
                          // A failed creation is logged and completes without a value, so that
                          // attempt yields no result. On success, the emitted id is this call's id
                          // when this leg is a conference, otherwise the merge call's id.
                          return
                            createPrivateConf
                              .OnErrorComplete(e =>
                              {
                                logger.Error(e, "Failed to create private conference");
                              })
                              .Select(_ => isConf ? callId : call.Id);
                        });
                  })).ToResult())
          .Do(result =>
          {
            logger.Debug("Create conference result {CreateConfResult}", result);
          })
          .Replay(1)
          .RefCount();
    }
    
    /// <summary>
    /// ConcatMap handles divert numbers strictly one after another. Each one uses only the first
    /// call state and the first local connection, zipped together. Every failure path logs and
    /// completes instead of erroring, so later numbers are still processed.
    /// </summary>
    public IObservable<Unit> CreateDivertProcessingStream(string profileGuid, 
      IObservable<string> divertNumberStream, 
      IObservable<LocConnection?> lcStream, 
      IObservable<CallState> callStateStream, 
      ILogger logger)
    {
      return
        divertNumberStream
          .ConcatMap(number =>
            callStateStream
              .Take(1)
              .Zip(lcStream.Take(1), (state, lc) => (state, lc))
              .SwitchMap(data =>
              {
                var lc = data.lc;
                if (lc == null)
                {
                  logger.Error("DivertProcessing - failed, no local connection available");
                  return Observable.Empty<Unit>();
                }

                if (!lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert))
                {
                  logger.Error("DivertProcessing - failed, diverting is not permitted");
                  return Observable.Empty<Unit>();
                }
                
                var diverting = localConnectionService.Divert(profileGuid, lc.Id, number);
                return diverting.OnErrorComplete(e => { logger.Error(e, "DivertProcessing - failed"); });
              }));
    }

    /// <summary>
    /// Recomputes the capability set whenever the call state, merge call, local connection, own
    /// extension info, conference participant count or selected phone device changes.
    /// </summary>
    public IObservable<CallCapabilities> CreateCallCapabilitiesStream(string profileGuid, 
      IObservable<ICall?> mergeCallStream, 
      IObservable<LocConnection?> lcStream, 
      IObservable<CallState> callStateStream, bool isRemoteCall)
    {
      // With no merge call, a pair of default state and connection is emitted.
      // CreateCallCapabilities treats that pair as "no merge leg".
      var mergeCallStateStream = 
        mergeCallStream
          .SwitchMap(call => call == null 
            ? Observable.Return((default(CallState), default(LocConnection))) 
            : call.GetCallStateStream().CombineLatest(call.LcStream, (state, lc) => (state, lc)))
          .DistinctUntilChanged();
      
      // Looks up the active participant count of the conference whose id matches this connection's
      // ConferenceStateId. When no conference matches, the count is 0.
      var participantsNumberStream = 
        lcStream
          .Select(lc => lc?.Conf?.ConferenceStateId)
          .DistinctUntilChanged()
          .SwitchMap(confStateId => 
            conferenceService.GetConferencesStream(profileGuid)
              .Select(confs => 
                confs.FirstOrDefault(conf => conf.Id == confStateId)?.ActiveParticipantsNumber ?? 0))
          .DistinctUntilChanged();

      var myExtensionInfoStream = myPhoneManager
        .MyInfoOrNullStream(profileGuid)
        .Select(myInfo => (number: myInfo?.Number ?? string.Empty, canControlRecord: myInfo?.AllowControlOwnRecordings ?? false))
        .DistinctUntilChanged();
      
      return callStateStream
        .CombineLatest(mergeCallStateStream, lcStream, myExtensionInfoStream, participantsNumberStream, phoneDeviceSelector.SelectedDeviceStream, 
          (state, merge, lc, data, participantsNumber, phoneDevice) => 
            CreateCallCapabilities(data.number, state, merge.state, lc, merge.lc, data.canControlRecord, participantsNumber, isRemoteCall, phoneDevice))
        .DistinctUntilChanged();
    }

    /// <summary>
    /// A remote call with no local connection yet gets CallCapabilities.Empty. Every other flag is
    /// computed from the arguments alone.
    /// </summary>
    private static CallCapabilities CreateCallCapabilities(string myExtension,
      CallState state, 
      CallState? mergeCallState, 
      LocConnection? lc,
      LocConnection? lcMergeCall, 
      bool canControlRecord, 
      int participantsNumber, 
      bool isRemoteCall, 
      PhoneDevice? currentPhoneDevice)
    {
      if (isRemoteCall && lc == default)
      {
        return CallCapabilities.Empty;
      }
      bool transferableCall = lc != default && CanTransfer(lc.CapabilitiesSet, state);
      bool isUaCSTA = currentPhoneDevice?.UaCSTA ?? false;
      // On a remote call, transfer is only offered when the selected device reports UaCSTA.
      bool transferEnabled = transferableCall && (!isRemoteCall || isUaCSTA);
      
      // Transferring the other leg needs both the merge call's state and its connection, and its
      // own Transfer capability in a transferable status.
      bool legTransferEnabled = mergeCallState != default && lcMergeCall != default && CanTransfer(lcMergeCall.CapabilitiesSet, mergeCallState);
      // Recording control needs an active call, permission to control own recordings, a party that
      // is not a SpecialMenu, and the Transfer capability on the connection.
      bool recordEnable = lc != default && state.Status == CallStatus.Active && canControlRecord && lc.Other.Type != NumberType.SpecialMenu && lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer);
      // Plain attended transfer is limited to extension or external-line parties that are outside
      // a conference and not on hold.
      bool simpleAttendedTransferEnabled = lc != default && transferableCall &&
                                     (lc.Other.Type == NumberType.Extension ||
                                      lc.Other.Type == NumberType.ExternalLine)
                                     && lc.Conf == default
                                     && state.Status != CallStatus.Held &&
                                     state.Status != CallStatus.OnHoldAndHeld;

      // A private ad-hoc conference owned by the own extension also allows attended transfer, but
      // only below three participants. For example, 2 participants allows it and 3 does not.
      var isMyPrivateConference = IsMyPrivateConference(myExtension, lc) && participantsNumber < 3;
      var attendedTransferEnabled = (simpleAttendedTransferEnabled || isMyPrivateConference) && (!isRemoteCall || isUaCSTA);

      bool divertAllowed = lc != default && lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert);
      // Divert is allowed by the capability but disabled when the call came through a queue
      // originator.
      bool divertEnabled = lc != default && divertAllowed && (lc.Originator == default || lc.Originator.Type != NumberType.Queue);
      
      // Divert is always shown on local calls. On remote calls it is shown only when a device is
      // selected and that device is not a mobile.
      bool showDivert = !isRemoteCall || (currentPhoneDevice != default && currentPhoneDevice.Type != PhoneDeviceType.Mobile);

      var canToggleHold = CanToggleHold(state, isRemoteCall);

      // The first flag is true only for local calls. The sixth flag only records whether a merge
      // leg exists.
      return new CallCapabilities(
        !isRemoteCall,
        canToggleHold,
        CanSendDtmf(state, isRemoteCall),
        transferableCall,
        transferEnabled,
        mergeCallState != default,
        legTransferEnabled,
        recordEnable,
        lc?.RecStatus == LocConnection.RecordingStatus.On,
        attendedTransferEnabled,
        divertAllowed,
        divertEnabled,
        showDivert);
    }

    /// <summary>
    /// DTMF is only possible on a local call that is not recovering and is either dialing or
    /// active.
    /// </summary>
    private static bool CanSendDtmf(CallState state, bool isRemoteCall)
    {
      if (state.IsRecovering || isRemoteCall)
        return false;

      return state.Status switch
      {
        CallStatus.Dialing => true,
        CallStatus.Active => true,
        _ => false,
      };
    }

    /// <summary>
    /// Transfer requires the Transfer bit and an active or held status. Any other status, or a
    /// recovering call, returns false regardless of the bits.
    /// </summary>
    private static bool CanTransfer(LocConnection.Capabilities capabilitiesSet, CallState callState)
    {
      if (callState.IsRecovering)
      {
        return false;
      }

      return callState.Status switch
      {
        CallStatus.Active => (capabilitiesSet & LocConnection.Capabilities.Transfer) != default,
        CallStatus.Held => (capabilitiesSet & LocConnection.Capabilities.Transfer) != default,
        CallStatus.HeldFromPark => (capabilitiesSet & LocConnection.Capabilities.Transfer) != default,
        CallStatus.OnHoldAndHeld => (capabilitiesSet & LocConnection.Capabilities.Transfer) != default,
        _ => false,
      };
    }

    /// <summary>
    /// Remote calls never toggle hold. Local calls can toggle hold in the active and held statuses.
    /// </summary>
    private static bool CanToggleHold(CallState callState, bool isRemoteCall)
    {
      if (isRemoteCall)
      {
        return false;
      }

      return callState.Status switch
      {
        CallStatus.Active => true,
        CallStatus.Held => true,
        CallStatus.OnHoldAndHeld => true,
        CallStatus.HeldFromPark => true,
        _ => false,
      };
    }

    /// <summary>
    /// True only for a Conference-type party whose conference is AdHocPrivate and whose owner
    /// extension equals the own extension.
    /// </summary>
    private static bool IsMyPrivateConference(string myExtension, LocConnection? lc)
    {
      return lc != default && lc.Other.Type == NumberType.Conference && lc.Conf != default &&
             lc.Conf.Category == ConferenceCategory.AdHocPrivate && lc.Conf.OwnerExtension == myExtension;
    }

    /// <summary>
    /// Without a completed resolution or a picture URL, this emits a single pair of no URI and an
    /// empty path. Otherwise, for each absolute URI, it first emits an empty path so the call
    /// renders at once, then the repository path. A repository failure is logged and turns into an
    /// empty path.
    /// </summary>
    private IObservable<(Uri? uri, string path)> AvatarLoader(string profileGuid, 
      ILogger logger, ResolutionResult resolutionResult)
    {
      var contact = resolutionResult.Contact;
      if (!resolutionResult.Completed || contact?.PictureUrl == default)
      {
        return Observable.Return((default(Uri), string.Empty));
      }
        
      return
        myPhoneManager.GetAbsoluteUri(profileGuid, contact.PictureUrl)
          .SwitchMap(absUri =>
            avatarsRepository.GetAvatar(profileGuid, contact.PictureUrl, usePartner: false)
              .OnErrorReturnItem(string.Empty, e =>
              {
                logger.Error(e, "Failed to get avatar");
              })
              .StartWith(string.Empty)
              .Select(path => (absUri, path)));
    }

    /// <summary>
    /// Name and number come from the local connection first, then from the core info. Cases are
    /// checked in order: empty number, conference, resolved contact, plain caller ID. A conference
    /// with an empty number therefore falls into the first case.
    /// </summary>
    private CallInfo ToCallInfo(Direction direction, CoreCallInfo? coreCallInfo, 
      LcCallInfo? lcCallInfo, bool resolved,
      Contact? contact,
      ConfInfo? confInfo,
      string picturePath,
      Uri? pictureUrl,
      bool isFamilyNameFirst,
      bool prependName)
    {
      var number = lcCallInfo?.Number ?? coreCallInfo?.Number ?? string.Empty;
      var name = lcCallInfo?.Name ?? coreCallInfo?.Name ?? string.Empty;
      var displayName = DidNumberTools.GetDisplayName(name, number, prependName: prependName);
      var facilities = DidNumberTools.GetFacilitiesFromName(name, prependName: prependName);
      if (number.IsEmpty())
      {
        if (displayName.IsEmpty())
        {
          // With neither a number nor a usable name, the title falls back to a localized string.
          displayName = localizationService.GetString("t_Unknown/Text");
        }
        else
        {
          displayName = DidNumberTools.RemoveUnwantedColons(displayName);
        }
        return new CallInfo(
          direction,
          number,
          resolved,
          contactName: string.Empty,
          additionalFacilities: facilities,
          mainTitle: displayName,
          mainSubtitle: string.Empty,
          picturePath,
          pictureUrl,
          isCrmContact: false,
          lcCallInfo?.CrmUrl);
      }
      
      // Conference calls are titled with the conference name and carry the conference id. The
      // caller-ID facilities are left out.
      if (confInfo != default)
      {
        return new CallInfo(
          direction,
          number,
          resolved,
          contactName: string.Empty,
          additionalFacilities: string.Empty,
          mainTitle: confInfo.Name,
          mainSubtitle: string.Empty,
          picturePath: picturePath,
          pictureUrl,
          isCrmContact: false,
          lcCallInfo?.CrmUrl,
          confId: confInfo.Id);
      }

      if (contact != default)
      {
        // The caller-ID name is reordered according to the name-order setting. Whatever remains
        // after removing the contact's first and last names is shown as additional facilities.
        var order = DidNumberTools.OrderFirstLastName(number, name, contact, isFamilyNameFirst);
        var trimmedCallerIdName = DidNumberTools.RemoveContactName(order, contact.FirstName, contact.LastName);

        // A contact counts as CRM when either its type or its source is CRM.
        var isCrmContact = contact.Type == ContactType.Crm || contact.ContactSource == ContactSource.Crm;

        return new(
          direction,
          number,
          resolved,
          contactName: contact.GetDisplayName(isFamilyNameFirst),
          additionalFacilities: trimmedCallerIdName,
          mainTitle: order,
          mainSubtitle: contact.GetInitials(isFamilyNameFirst),
          picturePath,
          pictureUrl,
          isCrmContact,
          lcCallInfo?.CrmUrl);
      }

      return new(
        direction,
        number,
        resolved,
        contactName: string.Empty,
        additionalFacilities: facilities,
        mainTitle: displayName,
        mainSubtitle: string.Empty,
        picturePath,
        pictureUrl,
        isCrmContact: false,
        lcCallInfo?.CrmUrl);
    }

    /// <summary>
    /// Emits the session's IsLastFirst setting, or false while no session is connected. Repeated
    /// values are suppressed, so CreateCallInfoStream only recomputes on a real change.
    /// </summary>
    private IObservable<bool> CreateFistLastSettingStream(string profileGuid)
    {
      return
        myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
          .SwitchMap(session =>
          {
            if (session == null)
            {
              return Observable.Return(false);
            }

            return
              session.State.SystemParametersStream
                .Select(sysParam => sysParam.IsLastFirst);
          })
          .DistinctUntilChanged();
    }

    /// <summary>
    /// Emits the session's PrependNameToCID setting, or false while no session is connected. This
    /// value is passed to ToCallInfo as prependName.
    /// </summary>
    private IObservable<bool> CreateAppendPrependSettingStream(string profileGuid)
    {
      return
        myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
          .SwitchMap(session =>
          {
            if (session == null)
            {
              return Observable.Return(false);
            }

            return
              session.State.SystemParametersStream
                .Select(sysParam => sysParam.PrependNameToCID);
          })
          .DistinctUntilChanged();
    }

    /// <summary>
    /// A snapshot of the local connection's other party and CRM URL. ToCallInfo prefers these
    /// values over the core info.
    /// </summary>
    private record LcCallInfo(string Name, string Number, Uri? CrmUrl);

    private record ConfInfo(string Name, int Id);

    private record ResolutionResult(bool Completed, Contact? Contact)
    {
      /// <summary>
      /// Completed is true with no contact, so a failed lookup looks like a finished lookup that
      /// found nothing. AvatarLoader then returns no picture.
      /// </summary>
      public static readonly ResolutionResult Failure = new(true, default);
    }
  }
}
