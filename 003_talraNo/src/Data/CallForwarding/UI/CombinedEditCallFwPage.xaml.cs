/*
 * Hosts an editor that shows a nested settings page inside FwProfileFrame, chosen by the
 * forwarding profile type. When the view model's NavArg changes, the frame moves to the
 * active-status page for Available or CustomAvailable, or to the inactive-status page for Away,
 * Dnd or CustomAway, and passes the args along. While the nested page shows a custom profile, its
 * custom-name updates make the view model refresh the profile names. The view model args arrive in
 * OnNavigatedTo, and both subscriptions exist only while the page is activated.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using _talraNo.UI;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.CallForwarding.UI;

public sealed partial class CombinedEditCallFwPage : ReactiveCombinedEditCallFwPage
{
    public CombinedEditCallFwPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();

        var loggerFactory = App.GetService<ILoggerFactory>();
        var logger = loggerFactory.Get<CombinedEditCallFwPage>();
        // Failures in the nested frame are logged and marked handled, so they go no further than
        // this handler.
        FwProfileFrame.NavigationFailed += (sender, args) =>
        {
            logger.Error(args.Exception, "Navigation failed");
            args.Handled = true;
        };

        this.WhenActivated(OnActivated);
    }

    private void HandleNavigation(CallForwardingStatusSettingsArgs args)
    {
        // The suppressed transition means switching between profile pages shows no animation.
        FwProfileFrame.Navigate(GetPageType(args.FwProfileType), args, new SuppressNavigationTransitionInfo());
    }

    private static Type GetPageType(FwProfileType fwProfileType)
    {
        // Any other profile type throws, so a new FwProfileType needs a mapping here before the
        // frame can show it.
        return fwProfileType switch
        {
            FwProfileType.Available or FwProfileType.CustomAvailable => typeof(CallForwardingActiveStatusSettingsPage),
            FwProfileType.Away or FwProfileType.Dnd or FwProfileType.CustomAway => typeof(CallForwardingInactiveStatusSettingsPage),
            _ => throw new ArgumentOutOfRangeException(nameof(fwProfileType), fwProfileType, "Unknown FwProfileType to page mapping")
        };
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // The parameter must be a CombinedEditCallFwPageVmArgs, or the cast throws
        // InvalidCastException.
        ViewModel!.Args = (CombinedEditCallFwPageVmArgs)e.Parameter;
    }

    private void OnActivated(CompositeDisposable subscriptions)
    {
        IObservable<Unit> NestedPageCustomListChanged(Page page)
        {
            switch (page)
            {
                case CallForwardingActiveStatusSettingsPage active:
                {
                    var vm = active.ViewModel!;
                    // SwitchMap resubscribes on each StatusType change, so only CustomAvailable or
                    // CustomAway forwards CustomNameUpdatedStream and renames on other types
                    // trigger no refresh.
                    return vm.WhenValueChanged(_ => _.StatusType).SwitchMap(status =>
                        status is FwProfileType.CustomAvailable or FwProfileType.CustomAway
                            ? vm.CustomNameUpdatedStream
                            : RxExtensions.EmptyUnit);
                }
                case CallForwardingInactiveStatusSettingsPage inactive:
                {
                    var vm = inactive.ViewModel!;
                    return vm.WhenValueChanged(_ => _.StatusType).SwitchMap(status =>
                        status is FwProfileType.CustomAvailable or FwProfileType.CustomAway
                            ? vm.CustomNameUpdatedStream
                            : RxExtensions.EmptyUnit);
                }
                default:
                    return RxExtensions.EmptyUnit;
            }
        }

        // WhereNotNull keeps a null NavArg from reaching HandleNavigation.
        ViewModel!.WhenValueChanged(_ => _.NavArg).WhereNotNull().Subscribe(OnNavArgChanged)
            .DisposeWith(subscriptions);
        // Each navigation drops the previous nested page's stream, so only the page now shown can
        // trigger name refreshes.
        FwProfileFrame.NavigatedStream<Page>().SwitchMap(NestedPageCustomListChanged).Subscribe(OnCustomNameUpdated)
            .DisposeWith(subscriptions);
    }

    private void OnNavArgChanged(CallForwardingStatusSettingsArgs selectedOption)
    {
        HandleNavigation(selectedOption);
    }

    private void OnCustomNameUpdated(Unit a)
    {
        ViewModel!.UpdateFwProfileNames();
    }
}
