using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using ReactiveUI;
using _talraNo.Controls.Selectors;
using _talraNo.Telephony.Phones;
using _talraNo.Behaviors.DynamicMenu;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings.UI
{
    /// <summary>
    /// View model for choosing the active phone device, both through a selector and through a
    /// dynamic menu sorted by device name.
    /// </summary>
    public class PhoneControlVm : ReactiveObject, IActivatableViewModel, IDynamicMenuItemsSource
    {
        public ViewModelActivator Activator { get; } = new();

        public PhoneControlVm(
            IDialerModel dialerModel,
            IPhoneDeviceSelector phoneDeviceSelector,
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider,
            IAsserts asserts)
        {
            _dialerModel = dialerModel;
            Selector = new(schedulerProvider, asserts);
            var logger = loggerFactory.Get<PhoneControlVm>();

            // Menu entries pass a device id; an unknown id or the device already selected is
            // ignored, so the selector is not asked to reselect it.
            SelectDevice = ReactiveCommand.Create((int phoneDeviceId) =>
            {
                var item = Selector.ItemSource.FirstOrDefault(dev => dev.Device.Id == phoneDeviceId);
                if (item is not null && !item.IsSelected)
                {
                    logger.Debug("Set item explicitly via command id={PhoneDeviceId}, dev={PhoneDevice}", phoneDeviceId, item);
                    phoneDeviceSelector.SelectDevice(item.Device);
                }
            });
            this.WhenActivated(subscriptions =>
            {
                // Emits only when the calls list switches between empty and non-empty, so the
                // selector gets one availability change per transition.
                var hasNoCallsStream = dialerModel.CallsItemsStream.Select(items => items.None()).DistinctUntilChanged();
                //to prevent switching output device for calls

                Selector.Activate(dialerModel.PhoneDeviceItems.Select(items => items.AsImmutableList()), hasNoCallsStream, _comparer)
                    .DisposeWith(subscriptions);

                // Selection changes from the selector arrive here; an item already marked selected
                // is skipped so a device is not selected again.
                Selector.GetSelectedItemStream()
                    .WhereNotNull()
                    .Subscribe(
                        item =>
                        {
                            if (item.IsSelected)
                            {
                                logger.Debug("Skipped as already selected ({PhoneDeviceItem})", item);
                                return;
                            }

                            logger.Debug("Set new phone device - {NewPhoneDeviceItem}", item);
                            phoneDeviceSelector.SelectDevice(item.Device);
                        })
                    .DisposeWith(subscriptions);
            });
        }

        private readonly IDialerModel _dialerModel;

        /// <summary>
        /// Sorts selector items by device name in ascending order, matching the menu order.
        /// </summary>
        private static readonly SortExpressionComparer<PhoneDeviceItem> _comparer = SortExpressionComparer<PhoneDeviceItem>.Ascending(item => item.Device.Name);

        public DynamicSelectorVm<PhoneDeviceItem> Selector { get; }

        public IObservable<ReadOnlyList<DynamicMenuItem>> GetItemsStream()
        {
            // Deferred so availability is read at subscription time; while the selector is
            // unavailable the menu shows an empty list rather than stale devices.
            return Observable.Defer(() => Selector.IsAvailable switch
            {
                true => _dialerModel.PhoneDeviceItems
                    .Select(devices => devices
                        .Select(dev => new DynamicMenuItem(dev.Device.Type.GetDeviceIcon(), dev.Device.Name, SelectDevice, dev.Device.Id))
                        .OrderBy(item => item.Text)
                        .ToReadOnlyList())
                    .DistinctUntilChanged(),
                false => Observable.Return(ReadOnlyList<DynamicMenuItem>.Empty),
            });
        }

        public ReactiveCommand<int, Unit> SelectDevice { get; }
    }
}
