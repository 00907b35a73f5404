using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Settings;

/// <summary>
/// State for the profile settings screen: header, picture, whether a session is connected, and
/// whether QR login can be offered.
/// </summary>
public class UserProfileSettingsVm : BaseReactiveActivatableVm {
    public UserProfileSettingsVm(
        IUserPictureService userPictureService,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IProfileDescriptionService profileDescriptionService,
        ISchedulerProvider schedulerProvider,
        IAsserts asserts,
        ILoggerFactory loggerFactory)
        : base(schedulerProvider, loggerFactory.Get<UserProfileSettingsVm>(), asserts) {
        this.InitInstanceCounter(this);
        // One session stream is shared by both connection flags, so they are derived from the same
        // registry and manager.
        var sessionStream = profileRegistry.ConnectedSessionOrNullStream(myPhoneManager);
        // A failing or missing dialog handler is logged and ends the command without an error, so
        // the command stays usable.
        OpenQr = this.CreateDisposableCommand<Unit, InteractionResult>(_ =>
            _openQrInteraction.HandleOn(Unit.Default, schedulerProvider.Main)
                .OnErrorComplete(e => Logger.Error(e, "Failed to open QR code dialog")));

        this.WhenActivated(subscriptions => {
            // These bindings live only while the view is active and are disposed when it
            // deactivates.
            profileDescriptionService.CreateMyProfileHeaderStream()
                .ToPropertySollavex(this, vm => vm.ProfileHeader)
                .DisposeWith(subscriptions);

            userPictureService.GetForCurrentProfile(false)
                .ToPropertySollavex(this, vm => vm.UserPicture)
                .DisposeWith(subscriptions);
            sessionStream.Select(session => { return session != null; })
                .ToPropertySollavex(this, vm => vm.HasConnection)
                .DisposeWith(subscriptions);
            // The QR code needs a connected session whose capabilities allow one-time token
            // authorization. A null session yields false.
            sessionStream.Select(session => { return session is { Capabilities.HasOneTimeTokenAuthorization: true }; })
                .ToPropertySollavex(this, vm => vm.HasQrCode)
                .DisposeWith(subscriptions);
        });
    }

    private readonly Interaction<Unit, InteractionResult> _openQrInteraction = new();
    public IInteraction<Unit, InteractionResult> OpenQrInteraction => _openQrInteraction;

    [ObservableAsProperty]
    public MyProfileHeader ProfileHeader { get; }

    [ObservableAsProperty]
    public UserPictureState UserPicture { get; }

    [ObservableAsProperty]
    public bool HasConnection { get; }

    [ObservableAsProperty]
    public bool HasQrCode { get; }

    public ICommand OpenQr { get; }
}
