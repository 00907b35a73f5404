/*
 * While active, watches the active profile and sends the user to the dialer once that profile's
 * extension info forbids editing forwarding rules. The constructor registers ObservePageAccess
 * through WhenActivated, so the subscription exists only while the view model is activated and is
 * disposed on deactivation.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using ReactiveUI;

namespace _talraNo.Data.CallForwarding.UI;

public sealed class CallForwardingPageAccessSharedVm : ReactiveObject, IActivatableViewModel
{
    public ViewModelActivator Activator { get; } = new();
    
    private readonly INavigationService _navigationService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;

    public CallForwardingPageAccessSharedVm(INavigationService navigationService, IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager)
    {
        _navigationService = navigationService;
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        this.WhenActivated(ObservePageAccess);
    }

    private void ObservePageAccess(CompositeDisposable subscriptions)
    {
        // SwitchMap drops the previous profile's info stream when the active profile changes; with
        // no active profile it emits a single Unit and never navigates.
        _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid => currentProfileGuid == null
                ? Observable.Return(Unit.Default)
                : _myPhoneManager.MyInfoOrNullStream(currentProfileGuid)
                    .Do(currentExtensionInfo =>
                    {
                        // Info that is still null causes no redirect; only an explicit false does.
                        if (currentExtensionInfo != null && currentExtensionInfo.AllowEditFwRules == false)
                        {
                            _navigationService.NavigateToDialer();
                        }
                    })
                    .SelectUnit()
            ).Subscribe().DisposeWith(subscriptions);
    }
}
