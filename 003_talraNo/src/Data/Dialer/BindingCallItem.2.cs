/*
 * Wraps a CallItem as a bindable, change-notifying view model. The constructor copies the call's
 * values, then wires derived read-only properties: a ticking elapsed-time Timer and two CRM flags.
 * Later snapshots of the same call go through UpdateValue, and each reactive setter raises a
 * change that the derived properties recompute from. All subscriptions, and the instance counter,
 * live in one CompositeDisposable, so Dispose stops every stream, including the timer's one-second
 * ticks.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Dialer
{
    public sealed class BindingCallItem : ReactiveObject, IBindingModelPropertySetter<CallItem, string>, IDisposable
    {
        private readonly IUserPictureService _userPictureService;

        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly InstanceCounter<BindingCallItem> _counter = new InstanceCounter<BindingCallItem>();

        public BindingCallItem(CallItem callItem, IUserPictureService userPictureService, ISchedulerProvider provider)
        {
            _userPictureService = userPictureService;

            // The counter shares the subscriptions' lifetime, so Dispose releases it along with
            // the streams.
            _counter.DisposeWith(_subscriptions);

            // Id, Key and CreateTime are get-only, so they keep these constructor values;
            // UpdateValue leaves them as they are.
            Id = Key = callItem.Id;

            CreateTime = callItem.CreateTime;

            Number = callItem.Number;
            Name = callItem.Name;
            // The picture state is built by the service from the picture path and initials, not
            // copied, and it is rebuilt the same way in UpdateValue.
            UserPicture = userPictureService.Get(callItem.PicturePath, callItem.Initials);
            PictureUrl = callItem.PictureUrl;
            Status = callItem.Status;
            CanAnswer = callItem.CanAnswer;
            IsSelected = callItem.IsSelected;
            ActivationTime = callItem.ActivationTime;
            SignalLevel = callItem.SignalLevel;
            ShowSignalLevel = callItem.ShowSignalLevel;
            ResolvedName = callItem.ResolvedName;
            Facilities = callItem.Facilities;

            CrmUrl = callItem.CrmUrl;
            IsCrmContact = callItem.IsCrmContact;

            // Each ActivationTime value is mapped to a one-second interval on provider.Main.
            // StartWith(0) emits at once, so the text appears without a one-second wait. A null
            // time yields TimeSpan.Zero. deferSubscription delays this subscription until Timer is
            // first read.
            this.WhenValueChanged(x => x.ActivationTime)
                .SwitchMap(
                    time => Observable.Interval(TimeSpan.FromSeconds(1), provider.Main)
                        .StartWith(0)
                        .Select(_ => time))
                .Select(time => (time == null ? TimeSpan.Zero : DateTimeUtils.TimePassed(time.Value)).FormatHourMinSec())
                .ToPropertyEx(this, x => x.Timer, deferSubscription: true)
                .DisposeWith(_subscriptions);

            // ShowCrmButton and ShowCrmLabel can never both be true. For example, IsCrmContact
            // true with a null CrmUrl gives label true and button false. A non-CRM contact gives
            // false for both.
            this.WhenAnyValue(
                    item => item.IsCrmContact,
                    item => item.CrmUrl,
                    (isCrm, crmUrl) => isCrm && crmUrl != null)
                .ToPropertyEx(this, item => item.ShowCrmButton)
                .DisposeWith(_subscriptions);

            this.WhenAnyValue(
                    item => item.IsCrmContact,
                    item => item.CrmUrl,
                    (isCrm, crmUrl) => isCrm && crmUrl == null)
                .ToPropertyEx(this, item => item.ShowCrmLabel)
                .DisposeWith(_subscriptions);
        }

        public string Key { get; }

        public string Id { get; }

        [Reactive]
        public string Number { get; set; }

        [Reactive]
        public string Name { get; set; }

        [Reactive]
        public UserPictureState UserPicture { get; set; }

        [Reactive]
        public Uri PictureUrl { get; set; }

        [Reactive]
        public bool IsCrmContact { get; set; }

        [Reactive]
        public Uri CrmUrl { get; set; }

        [ObservableAsProperty]
        public bool ShowCrmLabel { get; }

        [ObservableAsProperty]
        public bool ShowCrmButton { get; }

        [Reactive]
        public string Status { get; set; }

        [Reactive]
        public bool CanAnswer { get; set; }

        [Reactive]
        public bool IsSelected { get; set; }

        public DateTime CreateTime { get; }

        [Reactive]
        public DateTime? ActivationTime { get; set; }

        [Reactive]
        public SignalLevel? SignalLevel { get; set; }

        [Reactive]
        public bool ShowSignalLevel { get; set; }

        [ObservableAsProperty]
        public string Timer { get; }

        [Reactive]
        public string ResolvedName { get; set; }

        [Reactive]
        public string Facilities { get; set; }

        /// <summary>
        /// Assigns every mutable field from the new snapshot, so observers and derived properties
        /// see each change. ActivationTime changes restart the Timer computation with the new time,
        /// and the CRM fields re-evaluate both CRM flags.
        /// </summary>
        public void UpdateValue(CallItem value)
        {
            Number = value.Number;
            Name = value.Name;
            UserPicture = _userPictureService.Get(value.PicturePath, value.Initials);
            Status = value.Status;
            CanAnswer = value.CanAnswer;
            IsSelected = value.IsSelected;
            ActivationTime = value.ActivationTime;
            SignalLevel = value.SignalLevel;
            ShowSignalLevel = value.ShowSignalLevel;
            ResolvedName = value.ResolvedName;
            Facilities = value.Facilities;
            CrmUrl = value.CrmUrl;
            IsCrmContact = value.IsCrmContact;
        }

        /// <summary>
        /// Disposing the composite ends the Timer and CRM subscriptions and the counter together.
        /// Later additions to a disposed CompositeDisposable are disposed immediately.
        /// </summary>
        public void Dispose()
        {
            _subscriptions.Dispose();
        }
    }
}
