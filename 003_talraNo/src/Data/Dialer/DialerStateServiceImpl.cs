using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Serilog;

namespace _talraNo.Data.Dialer;
using System;

// State, event, action pattern

public class DialerStateServiceImpl: IDialerStateService
{
    /// <summary>
    /// Empty has a null extension status, meaning no busy indicator.
    /// </summary>
    private record ResolvedNumber(string Number, string Name, ExtensionStatus ExtensionStatus)
    {
        public static readonly ResolvedNumber Empty = new(string.Empty, string.Empty, null);
    }

    private record InternalDialerState(ICall Call, ResolvedNumber ResolvedInput, DialerMode Mode, bool ScheduleUnhold)
    {
        public static readonly InternalDialerState Empty = new(null, ResolvedNumber.Empty, DialerMode.NoCalls, false);
    }

    private interface IStateEvent
    {
        record CallUpdate(ICall Call, Telephony.Core.Direction? Direction, Telephony.Core.CallState CallState, CallInfo CallInfo) : IStateEvent;

        record UserAction(DialerAction Action) : IStateEvent;

        record InputUpdate(ResolvedNumber ResolvedInput) : IStateEvent;
    }

    private readonly ICallSelector _callSelector;
    private readonly IContactResolver _contactResolver;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IExtensionsService _extensionService;
    private readonly INameFormatService _nameFormatService;
    private readonly ILogger _log;

    private readonly Subject<DialerAction> _dialerActionSubj = new();
    private readonly Subject<string> _inputSubj = new();
    
    public DialerStateServiceImpl(
        ICallSelector callSelector,
        IContactResolver contactResolver,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IProfileRegistry profileRegistry,
        IExtensionsService extensionService,
        INameFormatService nameFormatService)
    {
        _callSelector = callSelector;
        _contactResolver = contactResolver;
        _schedulerProvider = schedulerProvider;
        _profileRegistry = profileRegistry;
        _extensionService = extensionService;
        _nameFormatService = nameFormatService;
        _log = loggerFactory.Get<DialerStateServiceImpl>();
    }

    public void SetInput(string input)
    {
        _inputSubj.OnNext(input);
    }

    public void SetDialerAction(DialerAction action)
    {
        _dialerActionSubj.OnNext(action);
    }

    public IObservable<DialerState> CreateDialerStateStream()
    {
        var inputUpdatesStream = CreateInputUpdatesStream();
        var callUpdatesStream = CreateCallUpdatesStream();
        var dialerActionStream = _dialerActionSubj.Select(action => new IStateEvent.UserAction(action));
        

        // The use of DistinctUntilChanged to drop internal dialer state changes
        // is deliberate, so that we can make changes to it that do not have any external
        // impact without having to update the external representation

        var internalDialerStateStream = Observable.Merge(inputUpdatesStream, callUpdatesStream, dialerActionStream)
            .ScanConcat(
                InternalDialerState.Empty,
                (state, dialerEvent) =>
                    dialerEvent switch
                    {
                        IStateEvent.InputUpdate inputUpdate => RxExtensions.SingleFromAction(() => HandleInputUpdate(state, inputUpdate)),
                        IStateEvent.CallUpdate callUpdate => RxExtensions.SingleFromAction(() => HandleCallUpdate(state, callUpdate)),
                        IStateEvent.UserAction userAction => HandleUserAction(state, userAction),
                        _ => throw new InvalidDataException("Unknown dialer event")
                    })
            .DistinctUntilChanged();

        var dialerStateStream = internalDialerStateStream
            .Select(state =>
            {
                _log.Verbose("current state {InternalDialerState}", state);
                var (number, name, extensionStatus) = state.ResolvedInput;

                // In DTMF mode do not show the input on the screen and do not resolve the Name
                if (state.Mode == DialerMode.Dtmf)
                {
                    return new DialerState(number, string.Empty, state.Mode, null);
                }
                return new DialerState(number, name, state.Mode, extensionStatus);
            })
            .DistinctUntilChanged();
        
        return dialerStateStream;

    }

    private IObservable<IStateEvent> CreateCallUpdatesStream()
    {
        // Only a change of call id restarts the inner streams; repeated emissions of the same call
        // are dropped.
        var _callUpdatesStream = _callSelector.SelectedCallStream
            .DistinctUntilChanged(call => call?.Id)
            .SwitchMap(call =>
            {
                if (call == null)
                {
                    // Emits a single all-null update so the state handler can reset to the empty
                    // state.
                    return Observable.Return(new IStateEvent.CallUpdate(null, null, null, null));
                }

                // Here we don't use call.CallStateStream directly because we need to wait until a Call transitions
                // to the state where it has an actual direction
                return Observable.CombineLatest(
                    call.GetResolvedCallInfoStream(),
                    call.GetCallStateStream(),
                    (info, state) => new IStateEvent.CallUpdate(call, info.Direction, state, info));
            });
        return _callUpdatesStream;
    }


    private IObservable<IStateEvent> CreateInputUpdatesStream()
    {
        var inputUpdatesStream = _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(profileGuid =>
            {
                // null profileGuid means profile registry was cleared - go to zero state
                if (profileGuid == null)
                {
                    // A cleared profile emits empty input and stops listening to typed input until
                    // a profile is active again.
                    return Observable.Return(CreateInputUpdate(string.Empty));
                }
                
                return _inputSubj
                    .DistinctUntilChanged()
                    .CombineLatest(_nameFormatService.CreateIsFamilyFirstStream(profileGuid))
                    .SwitchMap(data =>
                    {
                        var (newInput, isFamilyNameFirst) = data;
                        // Empty input skips the lookup and emits an empty resolved number right
                        // away.
                        if (newInput.IsEmpty())
                        {
                            return Observable.Return(CreateInputUpdate(newInput));
                        }


                        // Each new input restarts this chain through the outer SwitchMap, so a
                        // stale lookup can never overwrite the result for newer input.
                        var contactResolutionStream = _contactResolver.ResolveNumber(profileGuid, newInput)
                            .Delay(TimeSpan.FromMilliseconds(500), _schedulerProvider.Main)
                            .Take(1)
                            .OnErrorReturnItem(null, e => { _log.Error(e, "Contact resolution for {Number} failed", newInput); })
                            .StartWith((Contact)null)
                            .DistinctUntilChanged();

                        // switch map's to contact resolution and extension lookup as soon as user inputs something
                        return contactResolutionStream.SwitchMap(contact =>
                        {
                            // If a number cannot be resolved, still emit something so that the listener can show just
                            // a number
                            if (contact == null)
                            {
                                return Observable.Return(CreateInputUpdate(newInput));
                            }

                            // If a number has been resolved and it has a matching extension, the Dialer
                            // wants to know the extension status to display the busy indicator
                            if (contact.ExtensionInfo != null)
                            {
                                return _extensionService
                                    .GetExtensionStatusStream(profileGuid, contact.ExtensionInfo.Extension)
                                    .Select(extStatus =>
                                        CreateInputUpdate(newInput, isFamilyNameFirst, contact, extStatus))
                                    // Extension status can be very verbose and the stream of updates
                                    // is driven by the QWebSocket event loop, so make sure to move
                                    // back to the main scheduler before passing this on
                                    .ObserveOn(_schedulerProvider.Main);
                            }

                            return Observable.Return(CreateInputUpdate(newInput, isFamilyNameFirst, contact));
                        });
                    });
            });
        return inputUpdatesStream;
    }

    private static IObservable<InternalDialerState> HandleUserAction(InternalDialerState state,
        IStateEvent.UserAction userActionEvent)
    {
        
        var newInput = state.ResolvedInput;
        // `newInput` keeps the input of the state object while a dialer action is in progress,
        // but when the user cancels or commits the action, the input is reset
        if (userActionEvent.Action is DialerAction.Cancel or DialerAction.Commit)
        {
            // Cancel and Commit both return to InCall mode and clear the typed number.
            newInput = ResolvedNumber.Empty;
        }
        
        // With no call there is nothing to hold or resume, so the action only sets the mode and
        // input.
        if (state.Call == null)
        {
            // Can transition to -> InCall after dialing when the call is resolved.
            return Observable.Return(state with
            {
                ResolvedInput = newInput,
                Mode = ConvertActionToMode(userActionEvent.Action)
            });
        }

        // Reads only the call's current status, then completes; one user action yields exactly one
        // new state, so ScanConcat can move on to the next event.
        return state.Call.GetCallStateStream().Take(1)
            .Select(callState =>
            {
                var scheduleUnhold = state.ScheduleUnhold;
                
                // Add call, transfer types and conference will put the call on hold
                if (userActionEvent.Action is DialerAction.AddCall
                    or DialerAction.Transfer or DialerAction.AttTransfer or DialerAction.Conference)
                {
                    // If a hold was initiated by the user, the flag is used to pick up from hold
                    // when they cancel. This basically provides a swap functionality.
                    scheduleUnhold = callState.Status is not CallStatus.OnHold and not CallStatus.OnHoldAndHeld;
                    state.Call.Hold();
                } 
                else if (userActionEvent.Action is DialerAction.Cancel)
                {
                    // Reads the flag from the incoming state, not the local copy, so only a hold
                    // scheduled by an earlier action is undone here.
                    if (state.ScheduleUnhold)
                    {
                        state.Call.Activate();
                    }
                    
                    // Cleared on every Cancel so a later Cancel cannot resume the call a second
                    // time.
                    scheduleUnhold = false;
                }
                return state with
                {
                    ResolvedInput = newInput,
                    Mode = ConvertActionToMode(userActionEvent.Action),
                    ScheduleUnhold = scheduleUnhold
                };
            });

    }

    private static InternalDialerState HandleCallUpdate(InternalDialerState state, IStateEvent.CallUpdate callUpdate)
    {
        // A null call means the selection was cleared; any active mode falls back to the empty
        // state, including a pending unhold flag.
        if (callUpdate?.Call == null)
        {
            if (state.Mode != DialerMode.NoCalls)
            {
                return InternalDialerState.Empty;
            }

            return state;
        }

        // Ignore TransferCall state for now since we already know the direction
        if (callUpdate?.CallState?.Status == CallStatus.Disconnected
            || (callUpdate is
                        { Direction: Telephony.Core.Direction.Incoming, CallState.Status: CallStatus.Ringing or CallStatus.Initialization }))
        {
            return state;
        }

        // Only a different call resets the dialer; further updates for the same call keep the
        // current mode, input and unhold flag.
        if (state.Call?.Id != callUpdate.Call?.Id)
        {
            var input = ResolvedNumber.Empty;

            return new InternalDialerState(
                callUpdate.Call,
                input,
                DialerMode.InCall,
                false
            );
        }

        return state;
    }

    private static InternalDialerState HandleInputUpdate(InternalDialerState state, IStateEvent.InputUpdate inputUpdate)
    {
        // While InCall, typed input is ignored, so digits entered then never appear as the
        // resolved number.
        if (state.Mode == DialerMode.InCall)
        {
            return state;
        }

        return state with {ResolvedInput = inputUpdate.ResolvedInput};
    }
    
    /// <summary>
    /// Cancel and Commit both map to InCall; an unlisted action throws and fails the action's state
    /// update.
    /// </summary>
    private static DialerMode ConvertActionToMode(DialerAction action)
    {
        return action switch
        {
            DialerAction.AddCall => DialerMode.AddCall,
            DialerAction.Dtmf => DialerMode.Dtmf,
            DialerAction.Transfer => DialerMode.Transfer,
            DialerAction.AttTransfer => DialerMode.AttTransfer,
            DialerAction.Conference => DialerMode.Conference,
            DialerAction.Cancel or DialerAction.Commit => DialerMode.InCall,
            _ => throw new InvalidDataException("Unknown dialer action")
        };
    }


    /// <summary>
    /// Without a contact the name is empty; without extension status the status stays null.
    /// </summary>
    private static IStateEvent CreateInputUpdate(string input, bool isFamilyNameFirst = false, Contact contact = null,
        ExtensionStatus extStatus = null)
    {
        return new IStateEvent.InputUpdate(new ResolvedNumber(input,
            contact?.GetDisplayName(isFamilyNameFirst: isFamilyNameFirst) ?? string.Empty, extStatus));
    }
}
