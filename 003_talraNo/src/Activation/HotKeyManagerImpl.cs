/*
 * Binds global keyboard shortcuts to call-handling actions, driven by reactive settings streams.
 * The constructor starts three subscriptions. The first registers every saved shortcut when
 * hotkeys turn on and unregisters them when they turn off. The second swaps one shortcut for its
 * new value when it changes while hotkeys are enabled. The third maps each press to an action
 * observable and runs them one at a time through Concat. Each action reads the dialer's current
 * mode or call list once with Take(1) and acts on that snapshot, opening the dialer first where
 * the action needs it.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Dialer;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Util;
using Serilog;

namespace _talraNo.Activation;

public class HotKeyManagerImpl : IStartupActions
{
    private readonly ILogger _log;
    private readonly ISettingsService _settingsService;
    private readonly IGlobalHotKeyRegistration _globalHotKeyRegistration;
    private readonly IDialerModel _dialerModel;
    private readonly INavigationService _navigationService;
    private readonly IInCallButtonsModel _inCallButtonsModel;
    private readonly IClipboard _clipboard;
    private readonly INumberSanitizer _numberSanitizer;

    /// <summary>
    /// Assigns collaborators and starts the subscriptions. Presses reach the actions only while
    /// HotKeyEnabled is true, because SwitchMap swaps the press stream for an empty one when it is
    /// false.
    /// </summary>
    public HotKeyManagerImpl(ISettingsService settingsService, ILoggerFactory loggerFactory,
        INavigationService navigationService, IDialerModel dialerModel, IGlobalHotKeyRegistration globalHotKeyRegistration,
        IInCallButtonsModel inCallButtonsModel, IClipboard clipboard, INumberSanitizer numberSanitizer)
    {
        _log = loggerFactory.Get<HotKeyManagerImpl>();
        _settingsService = settingsService;
        _globalHotKeyRegistration = globalHotKeyRegistration;
        _navigationService = navigationService;
        _dialerModel = dialerModel;
        _inCallButtonsModel = inCallButtonsModel;
        _clipboard = clipboard;
        _numberSanitizer = numberSanitizer;

        // The shortcut settings watched by both the enable/disable subscription and the change
        // subscription; a shortcut missing here is neither registered nor updated.
        var hotKeySettings = new[]
        {
            SettingsRegistry.HotKeyOpenDialpad,
            SettingsRegistry.HotKeyAnswerCall,
            SettingsRegistry.HotKeyBlindTransfer,
            SettingsRegistry.HotKeyAttendedTransfer,
            SettingsRegistry.HotKeyHoldResume,
            SettingsRegistry.HotKeyDivertToVm,
            SettingsRegistry.HotKeyDecline,
            SettingsRegistry.CopyFromClipboard,
            SettingsRegistry.HotKeyToggleBlacklistingEmulation
        };

        // Turning hotkeys on registers every saved key; turning them off unregisters them.
        settingsService.Get(SettingsRegistry.HotKeyEnabled)
            .WeakPrevAndCurrent()
            .SwitchMap(enabledState => hotKeySettings
                .Select(settingsService.Get)
                .CombineLatest()
                .Take(1)
                .Select(hotKeys => (enabledState, hotKeys)))
            .Subscribe(hotKeysSetting =>
            {
                // Take(1) gives one snapshot of all shortcut values per change of the enabled
                // flag, and SwitchMap drops a pending snapshot if the flag flips again first.
                foreach (var hotKey in hotKeysSetting.hotKeys)
                {
                    // Item2 is the new enabled state; when true, each saved shortcut is registered
                    // with nothing to unregister.
                    if (hotKeysSetting.enabledState.Item2)
                    {
                        RegisterHotKey(hotKey);
                    }
                    else if (hotKeysSetting.enabledState.Item1)
                    {
                        // Item1 is the previous state, so keys are unregistered only on a
                        // true-to-false change; false to false does nothing.
                        RegisterHotKey(null, hotKey);
                    }
                }
            }, error => _log.Error(error, "Hotkey init failed"));

        // A changed shortcut replaces the one saved before it, while hotkeys are enabled.
        hotKeySettings
            .Select(settingsService.Get)
            .Select(x => x.PrevAndCurrent())
            .Merge()
            .WithLatestFrom(settingsService.Get(SettingsRegistry.HotKeyEnabled), (hotCombination, enabled) => (hotCombination, enabled))
            .Where(x => x.enabled)
            .Subscribe(x => RegisterHotKey(x.hotCombination.Item2, x.hotCombination.Item1),
                error => _log.Error(error, "Hotkey listener failed"));

        // Presses are handled one after another, while hotkeys are enabled.
        settingsService.Get(SettingsRegistry.HotKeyEnabled)
            .SwitchMap(enabled => enabled ? _globalHotKeyRegistration.HotKeyPressedStream : Observable.Empty<HotKeyOptionType>())
            .Do(type => _log.Verbose("Command {Command} has been called", type))
            .Select(type => type switch
            {
                HotKeyOptionType.OpenDialpad => Observable.Start(() => OpenDialpad()),
                HotKeyOptionType.AnswerCall => AnswerFirstCall(),
                HotKeyOptionType.BlindTransfer => Transfer(),
                HotKeyOptionType.AttendedTransfer => Transfer(true),
                HotKeyOptionType.HoldResume => HoldAndResume(),
                HotKeyOptionType.DeclineCall => DeclineFirstCall(),
                HotKeyOptionType.DivertToVM => DivertFirstCall(),
                HotKeyOptionType.CopyFromClipboard => Observable.FromAsync(CopyFromClipboardAsync),
                HotKeyOptionType.EmulateBlacklisting => Observable.FromAsync(ToggleBlacklistingEmulationAsync),
                _ => Observable.Throw<Unit>(new NotImplementedException($"Action is not implemented {type}"))
            })
            .Concat()
            .Subscribe(_ => { }, error => _log.Error(error, "Hotkey subscription failed"));
    }

    /// <summary>
    /// Reads the current value once and saves its negation; two quick presses toggle twice because
    /// Concat runs them in order.
    /// </summary>
    private async Task ToggleBlacklistingEmulationAsync()
    {
        var emulationState = await _settingsService.Get(SettingsRegistry.EmulateBlacklisting).Take(1);
        await _settingsService.Save(SettingsRegistry.EmulateBlacklisting, !emulationState);
    }

    /// <summary>
    /// Unregisters the old combination before registering the new one, so changing A to B calls
    /// this with (B, A). A null current only unregisters. Any failure is logged and swallowed, so
    /// one bad key does not end the subscriptions that call this.
    /// </summary>
    private void RegisterHotKey(HotKeySetting? current, HotKeySetting? unregister = null)
    {
        try
        {
            if (unregister != null)
            {
                _globalHotKeyRegistration.UnregisterHotKey(unregister);
            }

            if (current == null)
            {
                return;
            }

            // An out-of-range key throws into the catch below, so the key is left unregistered and
            // only a log entry remains.
            if (!HotKeyUtils.IsKeyInRange(current.Key))
            {
                throw new ArgumentException($"Key is not valid {current.Key}");
            }

            _globalHotKeyRegistration.RegisterHotKey(current);
        }
        catch (Exception error)
        {
            _log.Error(error,"PInvoke.RegisterHotKey failed");
        }
    }
    
    /// <summary>
    /// With no arguments, the dialer opens with no number and dialOnly false.
    /// </summary>
    private void OpenDialpad(string? number = null, bool dialOnly = false)
    {
        _navigationService.NavigateToDialer(number: number, dialOnly: dialOnly);
    }

    /// <summary>
    /// Triggers a copy, then reads the clipboard text. The sanitizer only decides whether the text
    /// is usable; the unsanitized text is what goes to the dialer. Empty text, or text that
    /// sanitizes to empty, ends silently.
    /// </summary>
    private async Task CopyFromClipboardAsync()
    {
        try
        {
           await _clipboard.InvokeCopyAsync();
           var number = await _clipboard.GetTextAsync();

           if (string.IsNullOrEmpty(number))
           {
               return;
           }

           if (string.IsNullOrEmpty(_numberSanitizer.SanitizeInput(number)))
           {
               return;
           }
          
           OpenDialpad(number, dialOnly: true);
        }
        catch (Exception error)
        {
           _log.Error(error, "Failed to CopyFromKeyboard");
        }
    }
    
    /// <summary>
    /// ToggleHold is sent only when the dialer mode is not NoCalls; either way one Unit is emitted
    /// so Concat can move on.
    /// </summary>
    private IObservable<Unit> HoldAndResume()
    {
        return _dialerModel.StateStream.Select(x => x.Mode)
            .Take(1)
            .Select(mode =>
            {
                if (mode != DialerMode.NoCalls)
                {
                    _inCallButtonsModel.PerformAction(InCallAction.ToggleHold);
                }

                return Unit.Default;
            });
    }
    
    /// <summary>
    /// Async SelectMany makes the returned observable wait for SetDialerAction, so the next queued
    /// press starts only after it. The dialer opens before the action is set, and with no calls
    /// nothing happens.
    /// </summary>
    private IObservable<Unit> Transfer(bool attendedTransfer = false)
    {
        return _dialerModel.StateStream
            .Select(x => x.Mode)
            .Take(1)
            .SelectMany(async mode =>
            {
                if (mode == DialerMode.NoCalls)
                {
                    return Unit.Default;
                }
                
                OpenDialpad();

                await _dialerModel.SetDialerAction(attendedTransfer ? DialerAction.AttTransfer : DialerAction.Transfer);
                return Unit.Default;
            });
    }
    
    /// <summary>
    /// Answers the first call in list order whose CanAnswer is true; with none, the dialer is not
    /// opened.
    /// </summary>
    private IObservable<Unit> AnswerFirstCall()
    {
        return _dialerModel.CallsItemsStream
            .Take(1)
            .Do(callItems =>
            {
                var callItem = callItems.FirstOrDefault(x => x.CanAnswer);

                if (callItem == null)
                {
                    return;
                }

                OpenDialpad();

                _dialerModel.AnswerCall(callItem.Id);
            })
            .SelectUnit();
    }
    
    private IObservable<Unit> DeclineFirstCall()
    {
        return _dialerModel.CallsItemsStream
            .Take(1)
            .Do(callItems =>
            {
                // Ordering by !IsSelected puts selected calls first, since false sorts before
                // true; OrderBy is stable, so ties keep list order. For [A unselected, B
                // selected], B is declined.
                var callItem = callItems.OrderBy(x => !x.IsSelected).FirstOrDefault();

                if (callItem != null)
                {
                    _dialerModel.DeclineCall(callItem.Id);
                }
            })
            .SelectUnit();
    }
    
    private IObservable<Unit> DivertFirstCall()
    {
        return _dialerModel.CallsItemsStream
            .Take(1)
            .Do(callItems =>
            {
                // Uses the same selected-first ordering as DeclineFirstCall, so [A unselected, B
                // selected] diverts B; an empty list does nothing.
                var callItem = callItems.OrderBy(x => !x.IsSelected).FirstOrDefault();

                if (callItem != null)
                {
                    _dialerModel.DivertCall(callItem.Id);
                }
            })
            .SelectUnit();
    }
}
