/*
 * Registers user-configured global hotkeys and turns their presses into dialer actions. The
 * constructor wires three subscriptions to the settings service. The first reacts to the enable
 * flag by registering every configured key or, when the flag goes from on to off, unregistering
 * them all. The second re-registers a single key whenever its setting changes while hotkeys are
 * enabled. The third forwards presses to the private action methods only while enabled, and each
 * action reads one snapshot of dialer state or the call list and acts on it.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Dialer;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using Serilog;

namespace _talraNo.Activation
{
    public class HotKeyManagerImpl : IStartupActions
    {
        private readonly ILogger _log;
        private readonly IGlobalHotKeyRegistration _globalHotKeyRegistration;
        private readonly IDialerModel _dialerModel;
        private readonly INavigationService _navigationService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IInCallButtonsModel _inCallButtonsModel;

        public HotKeyManagerImpl(ISettingsService settingsService, ILoggerFactory loggerFactory,
            IAppWindowManager appWindowManager, INavigationService navigationService, IDialerModel dialerModel,
            IGlobalHotKeyRegistration globalHotKeyRegistration, IInCallButtonsModel inCallButtonsModel)
        {
            _log = loggerFactory.Get<HotKeyManagerImpl>();
            _globalHotKeyRegistration = globalHotKeyRegistration;
            _navigationService = navigationService;
            _appWindowManager = appWindowManager;
            _dialerModel = dialerModel;
            _inCallButtonsModel = inCallButtonsModel;

            // The same array feeds both the bulk pipeline and the per-key pipeline, so a setting
            // added here takes part in both; its press type also needs a case in the switch below.
            var hotKeySettings = new[]
            {
                SettingsRegistry.HotKeyOpenDialpad,
                SettingsRegistry.HotKeyAnswerCall,
                SettingsRegistry.HotKeyBlindTransfer,
                SettingsRegistry.HotKeyAttendedTransfer,
                SettingsRegistry.HotKeyHoldResume,
                SettingsRegistry.HotKeyDivertToVm,
                SettingsRegistry.HotKeyDecline
            };

            // The code treats Item1 as the previous enable value and Item2 as the current one. For
            // each value, CombineLatest waits until every key setting has produced a value, and
            // Take(1) keeps a single snapshot, so later edits to individual keys are left to the
            // per-key pipeline.
            settingsService.Get(SettingsRegistry.HotKeyEnabled)
                .WeakPrevAndCurrent()
                .SwitchMap(enabledState => hotKeySettings
                    .Select(settingsService.Get)
                    .CombineLatest()
                    .Take(1)
                    .Select(hotKeys => (enabledState, hotKeys)))
                .Subscribe(hotKeysSetting =>
                {
                    // Off to on registers all keys, and on to off unregisters them all. An off
                    // value that was not preceded by on does nothing, because there is nothing to
                    // remove.
                    if (hotKeysSetting.enabledState.Item2)
                    {
                        foreach (var hotKey in hotKeysSetting.hotKeys)
                        {
                            RegisterHotKey(hotKey);
                        }
                    } else if (!hotKeysSetting.enabledState.Item2 && hotKeysSetting.enabledState.Item1)
                    {
                        foreach (var hotKey in hotKeysSetting.hotKeys)
                        {
                            RegisterHotKey(null, hotKey);
                        }
                    }
                }, error => { _log.Error(error, "Hotkey init failed"); });

            // The previous and current values of every key setting are merged into one stream.
            // WithLatestFrom drops changes made while hotkeys are disabled, and also any made
            // before the enable flag has produced a value.
            hotKeySettings
                .Select(settingsService.Get)
                .Select(x => x.PrevAndCurrent())
                .Merge()
                .WithLatestFrom(settingsService.Get(SettingsRegistry.HotKeyEnabled), (hotCombination, enabled) => (hotCombination, enabled))
                .Where(x => x.enabled)
                .Select(x => x.hotCombination)
                .Subscribe(
                    hotCombination =>
                    {
                        // The old combination is passed as the one to unregister, so it is
                        // released before the new one is registered.
                        RegisterHotKey(hotCombination.Item2, hotCombination.Item1);
                    }, error => _log.Error(error, "Hotkey listener failed"));

            // While disabled, an empty stream replaces the press stream, so presses that arrive
            // then are never acted on.
            settingsService.Get(SettingsRegistry.HotKeyEnabled).SwitchMap(
                    enabled => enabled ? _globalHotKeyRegistration.HotKeyPressedStream : Observable.Empty<HotKeyOptionType>())
                .Subscribe(type =>
                    {
                        _log.Verbose("Command {Command} has been called", type);
                        switch (type)
                        {
                            case HotKeyOptionType.OpenDialpad:
                                OpenDialpad();
                                break;
                            case HotKeyOptionType.AnswerCall:
                                AnswerFirstCall();
                                break;
                            case HotKeyOptionType.BlindTransfer:
                                Transfer();
                                break;
                            case HotKeyOptionType.AttendedTransfer:
                                Transfer(true);
                                break;
                            case HotKeyOptionType.HoldResume:
                                HoldAndResume();
                                break;
                            case HotKeyOptionType.DeclineCall:
                                DeclineFirstCall();
                                break;
                            case HotKeyOptionType.DivertToVM:
                                DivertFirstCall();
                                break;
                            default:
                                // Any press type without a case here throws.
                                throw new NotImplementedException($"Action is not implemented {type}");
                        }
                    }, 
                    error => _log.Error(error, "Hotkey subscription failed"));
        }

        /// <summary>
        /// This is the only path to the registration service. Unregistering runs first, so a
        /// combination being replaced is freed before the new one is taken. Errors, including an
        /// out-of-range key, are logged rather than thrown, so one bad key does not stop the loops
        /// that call this from registering the rest.
        /// </summary>
        private void RegisterHotKey(HotKeySetting current, HotKeySetting unregister = null)
        {
            try
            {
                if (unregister != null)
                {
                    _globalHotKeyRegistration.UnregisterHotKey(unregister);
                }

                if (current != null)
                {
                    if (!HotKeyUtils.IsKeyInRange(current.Key))
                    {
                        throw new ArgumentException($"Key is not valid {current.Key}");
                    } 

                    _globalHotKeyRegistration.RegisterHotKey(current);
                }

            }
            catch (Exception e)
            {
                _log.Error(e, "PInvoke.RegisterHotKey failed");
            }
        }

        /// <summary>
        /// Raises the window first, then shows the dialer.
        /// </summary>
        private void OpenDialpad()
        {
            _appWindowManager.BringToFrontActive();
            _navigationService.NavigateToDialer();
        }

        /// <summary>
        /// Reads only the first mode the state stream delivers. Hold is toggled only outside
        /// DialerMode.Default; in Default mode the press is ignored.
        /// </summary>
        private void HoldAndResume()
        {
            _dialerModel.StateStream.Select(x => x.Mode)
                .Take(1)
                .Subscribe(mode =>
                {
                    if (mode != DialerMode.Default)
                    {
                        _inCallButtonsModel.PerformAction(InCallAction.ToggleHold);
                    }
                });
        }

        /// <summary>
        /// Runs only outside DialerMode.Default. It shows the dialer, raises the window, then sets
        /// the dialer action: attended when the flag is true, blind otherwise.
        /// </summary>
        private void Transfer(bool attendedTransfer = false)
        {
            _dialerModel.StateStream.Select(x => x.Mode)
                .Take(1)
                .Subscribe(mode =>
                {
                    if (mode != DialerMode.Default)
                    {
                        _navigationService.NavigateToDialer();
                        _appWindowManager.BringToFrontActive();
                        _dialerModel.SetDialerAction(attendedTransfer ? DialerAction.AttendedTransfer : DialerAction.BlindTransfer);
                    }
                });
        }

        /// <summary>
        /// Answers the first call in list order whose CanAnswer is true. With no such call, nothing
        /// happens, and the window is not raised.
        /// </summary>
        private void AnswerFirstCall()
        {
            _dialerModel.CallsItemsStream
                .Take(1)
                .Subscribe(callItems =>
                {
                    var firstIncomingCall = callItems.FirstOrDefault(x => x.CanAnswer);
                    if (firstIncomingCall != null)
                    {
                        _navigationService.NavigateToDialer();
                        _appWindowManager.BringToFrontActive();

                        _dialerModel.AnswerCall(firstIncomingCall.Id);
                    }
                });
        }

        private void DeclineFirstCall()
        {
            _dialerModel.CallsItemsStream
                .Take(1)
                .Subscribe(callItems =>
                {
                    // False sorts before true, and OrderBy keeps ties in their original order, so
                    // selected calls come first. For example, with [A unselected, B selected], B
                    // is declined. If none are selected, the first call is declined, and an empty
                    // list does nothing.
                    var firstSelected = callItems.OrderBy(x => !x.IsSelected).FirstOrDefault();
                    if (firstSelected != null)
                    {
                        _dialerModel.DeclineCall(firstSelected.Id);
                    }
                });
        }

        /// <summary>
        /// Picks the call by the same selected-first rule as DeclineFirstCall, but diverts it
        /// instead of declining it.
        /// </summary>
        private void DivertFirstCall()
        {
            _dialerModel.CallsItemsStream
                .Take(1)
                .Subscribe(callItems =>
                {
                    var firstSelected = callItems.OrderBy(x => !x.IsSelected).FirstOrDefault();
                    if (firstSelected != null)
                    {
                        _dialerModel.DivertCall(firstSelected.Id);
                    }
                });
        }
    }
}
