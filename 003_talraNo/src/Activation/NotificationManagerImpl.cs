/*
 * Keeps incoming-call toasts, the task bar badge and window requests in step with app state.
 * Answerable calls with a resolved contact are diffed by Id into changes that show, update or
 * remove toasts. Unread chats, new voicemails and missed calls of the active profile are summed
 * into a single badge count. Toast button clicks are routed back to the dialer on the main
 * scheduler, and are also exposed as streams that ask the UI to raise the window or open the
 * dialer.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Toast;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Platform;
using DynamicData;
using Serilog.Events;
using Windows.Media.Core;
using H.NotifyIcon;
using Serilog;

namespace _talraNo.Activation
{
    public class NotificationManagerImpl : INotificationManager
    {
        private readonly ICallToastNotificationService _callToastNotificationService;
        private readonly IDialerModel _dialerModel;
        private readonly ITaskBarIcon _taskBarIcon;

        private readonly Serilog.ILogger _log;

        public IObservable<Unit> BringWindowToFrontStrem { get; }

        public IObservable<Unit> NavigateToDialer { get; }
        public NotificationManagerImpl(ICallToastNotificationService callToastNotificationService,
            ISchedulerProvider schedulerProvider,
            IDialerModel dialerModel, ILoggerFactory loggerFactory, ICallHistoryService callHistoryService,
            IProfileRegistry profileRegistry, IVoicemailService voicemailService, IChatNotificationsManager chatNotificationsManager,
            ITaskBarIcon taskBarIcon
            )
        {
            _callToastNotificationService = callToastNotificationService;
            _dialerModel = dialerModel;
            _taskBarIcon = taskBarIcon;
            _log = loggerFactory.Get<NotificationManagerImpl>();

            // Only answerable calls whose contact is resolved get a toast. Successive lists are
            // diffed by Id, so a call that stops matching drops out of the list and is expected to
            // arrive as a Remove, which closes its toast.
            _dialerModel.CallsItemsStream.Select(x => x.Where(t => t.CanAnswer && t.ContactResolved))
                .ToChangeSetStream(x => x.Id).Subscribe(callItems =>
                {
                    _log.Verbose("notification call items {CallItemsChanges}", callItems);
                    foreach (var change in callItems)
                    {
                        var callItem = change.Current;
                        // The chained IfEmpty calls fall back from ResolvedName to Name to
                        // Facilities.
                        var displayName = callItem.ResolvedName.IfEmpty(callItem.Name).IfEmpty(callItem.Facilities);
                        switch (change.Reason)
                        {
                            case ChangeReason.Add:
                                
                                callToastNotificationService.ShowNotification(new CallNotification(callItem.Id,
                                    displayName, callItem.PictureUrl, callItem.Number));
                                break;
                            case ChangeReason.Update:
                                callToastNotificationService.UpdateNotification(new CallNotification(callItem.Id,
                                    displayName, callItem.PictureUrl, callItem.Number));
                                break;
                            case ChangeReason.Remove:
                                callToastNotificationService.RemoveNotification(callItem.Id);
                                break;
                            // On Refresh the toast is removed and shown again rather than updated
                            // in place.
                            case ChangeReason.Refresh:
                                callToastNotificationService.RemoveNotification(callItem.Id);
                                callToastNotificationService.ShowNotification(new CallNotification(callItem.Id,
                                    displayName, callItem.PictureUrl, callItem.Number));
                                break;
                        }
                    }
                });

            IObservable<int> chats = chatNotificationsManager.UnreadConversationsCounterStream;
            
            // Without an active profile the count is 0. Switching profiles moves the count to the
            // new profile's stream.
            IObservable<int> missedCallsObservable = profileRegistry.GetActiveProfileStream().SwitchMap(profile =>
                        profile != null ? callHistoryService.GetMissedCallsCounterStream(profile.Guid) : Observable.Return(0))
                    .DistinctUntilChanged();
            
            // Counts the active profile's voicemails flagged IsNew. With no active profile the
            // count is 0.
            IObservable<int> newVoiceMailCallsObservable = profileRegistry.GetActiveProfileStream().SwitchMap(profile =>
                    profile == null ? Observable.Return(0) : voicemailService.CreateVMailRecordStream(profile.Guid).ToCollection().Select(
                        vmails => vmails.Where(x => x.IsNew).Count()))
                .DistinctUntilChanged();

            // StartWith(0) lets the sum emit before any source has produced a value. For example,
            // 2 chats, 1 new voicemail and 3 missed calls give 6. The throttle collapses bursts
            // within 300 ms, and DistinctUntilChanged skips repeated totals.
            chats.StartWith(0).CombineLatest(newVoiceMailCallsObservable.StartWith(0), missedCallsObservable.StartWith(0),
                    (chats, vm, recents) => chats + vm + recents)
                .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main, true)
                .DistinctUntilChanged()
                .Subscribe(total =>
                {
                    try
                    {
                        // A total of zero clears the badge instead of showing 0. Failures are
                        // logged so the subscription survives them.
                        if (total > 0)
                        {
                            taskBarIcon.SetCount(total);
                        }
                        else
                        {
                            taskBarIcon.CleanMessage();
                        }
                    }
                    catch (Exception e)
                    {
                        _log.Error(e, "Set message over the task bar icon faild");
                    }
                });
            
            // Each toast button passes its call id straight to the matching dialer method,
            // delivered on the main scheduler.
            callToastNotificationService.AnswerCallClickedStream.ObserveOn(schedulerProvider.Main)
                .Subscribe(_dialerModel.AnswerCall);

            callToastNotificationService.DeclineCallClickedStream.ObserveOn(schedulerProvider.Main)
                .Subscribe(_dialerModel.DeclineCall);

            callToastNotificationService.VoicemailClickedStream.ObserveOn(schedulerProvider.Main)
                .Subscribe(_dialerModel.DivertCall);

            // Replay(1).RefCount() shares one upstream subscription and replays the latest answer
            // click to subscribers that join late.
            NavigateToDialer = callToastNotificationService.AnswerCallClickedStream.Select(callid => Unit.Default)
                .ObserveOn(schedulerProvider.Main).Replay(1).RefCount();

            // Answering a call, clicking a toast body or sending a text reply all ask for the
            // window to be raised.
            BringWindowToFrontStrem = Observable.Merge(
                callToastNotificationService.AnswerCallClickedStream.Select(x => Unit.Default),
                callToastNotificationService.BodyClickedStream.Select(x => Unit.Default),
                callToastNotificationService.TextReplyClickedStream.Select(x => Unit.Default)
            ).ObserveOn(schedulerProvider.Main).Replay(1).RefCount();;
        }

        /// <summary>
        /// Removes the counter from the task bar icon and the app's notifications from the
        /// notification center, so none outlive the app.
        /// </summary>
        public async Task ShutdownAsync()
        {
            _taskBarIcon.CleanMessage();
            await Microsoft.Windows.AppNotifications.AppNotificationManager.Default.RemoveAllAsync();
        }
    }
    
}
