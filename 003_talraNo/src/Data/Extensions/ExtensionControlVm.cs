using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Extensions;

/// <summary>
/// View model deciding, from the active profile's group permissions, whether the user may set or
/// edit a colleague's presence and call-forwarding profile.
/// </summary>
public class ExtensionControlVm : BaseReactiveActivatableVm
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly INameFormatService _nameFormatService;


    public ExtensionControlVm(IFwProfilesService fwProfilesService,
                              IProfileRegistry profileRegistry,
                              ISchedulerProvider schedulerProvider,
                              ILoggerFactory logger,
                              IAsserts asserts,
                              IMyPhoneManager myPhoneManager,
                              INameFormatService nameFormatService,
                              INavigationService navigationService,
                              IAppWindowManager appWindowManager)
        : base(schedulerProvider, logger.Get<ExtensionControlVm>(), asserts)
    {
        InitInstanceCounter(this);

        _myPhoneManager = myPhoneManager;
        _nameFormatService = nameFormatService;

        // With no active profile the stream emits an empty list, which disables the set-status
        // command. Replay(1) with RefCount shares one upstream subscription and gives late
        // subscribers the last permissions seen.
        IObservable<ReadOnlyList<GroupPermission>> permissionsStream = profileRegistry
                                                                       .GetActiveProfileGuidStream()
                                                                       .SwitchMap(profileGuid => profileGuid is not null
                                                                                                     ? fwProfilesService.GetPermissionsStream(profileGuid)
                                                                                                     : Observable.Return(ReadOnlyList<GroupPermission>.Empty))
                                                                       .Do(permissions => Logger.Debug("Permissions: {GroupPermissions}", permissions))
                                                                       .Replay(bufferSize: 1)
                                                                       .RefCount();

        // A failed dialog is logged and returned as an OperationResult instead of faulting the
        // command, so the command stays usable after an error.
        ShowSetStatusDialog = ReactiveCommand.CreateFromObservable(
            (SelectFwProfileDialogVmArgs args) => SetStatusInteraction
                                                  .HandleOn(args, schedulerProvider.Main)
                                                  .ToOperationResult()
                                                  .Do(result =>
                                                      {
                                                          if (result.IsFailure())
                                                          {
                                                              Logger.Error(result.Error, "Failed to show the SetStatus dialog");
                                                          }
                                                      }),
            permissionsStream.Select(permissions => permissions.IsNotEmpty())
                             .DistinctUntilChanged()).DisposeWith(Disposables);

        EditFwProfiles = ReactiveCommand.Create<EditFwProfilesArgs>(args =>
                                                                    {
                                                                        var vmArgs = new CombinedEditCallFwPageVmArgs(args.ProfileGuid, args.FullNumber, args.FwProfile);
                                                                        navigationService.NavigateToCombinedCallForwardingPage(vmArgs);
                                                                    });

        // The permissions property is fed only while the view model is active, so GroupPermissions
        // stays unset until activation.
        this.WhenActivated(subscriptions =>
                           {
                               permissionsStream.ToPropertySollavex(this, vm => vm.GroupPermissions).DisposeWith(subscriptions);
                           });
    }

    [ObservableAsProperty]
    public ReadOnlyList<GroupPermission> GroupPermissions { get; }

    public ReactiveCommand<SelectFwProfileDialogVmArgs, OperationResult> ShowSetStatusDialog { get; }
    public ReactiveCommand<EditFwProfilesArgs, Unit> EditFwProfiles { get; }
    public IInteraction<SelectFwProfileDialogVmArgs, InteractionResult> SetStatusInteraction { get; } = new Interaction<SelectFwProfileDialogVmArgs, InteractionResult>();

    /// <summary>
    /// Emits the set and edit arguments for one contact, or Empty when the user may do neither.
    /// Emission happens on the main scheduler.
    /// </summary>
    public IObservable<SetOrEditStatusParams> ParamsForContactStream(Contact contact)
    {
        if (contact is null)
            return Observable.Return(SetOrEditStatusParams.Empty);

        var extInfo = contact.ExtensionInfo;

        // Contacts with no extension info, or with a non-empty bridge number, never get status
        // controls.
        if (extInfo is null || extInfo.BridgeNumber.IsNotEmpty())
            return Observable.Return(SetOrEditStatusParams.Empty);

        return _myPhoneManager
              .ConnectedSessionOrNullStream(contact.ProfileGuid)
              .SwitchMap(session =>
                         {
                             // No connected session for the contact's profile gives Empty. When
                             // the session changes, SwitchMap rebuilds the inner streams.
                             if (session is null)
                                 return Observable.Return(SetOrEditStatusParams.Empty);

                             var extensionStream = session.State.GroupsRegistry.ExtensionsToNumberSource.WatchNullable(extInfo.Extension);
                             // This reads the property fed by the shared permissions stream. It
                             // can emit null before activation, which the null check below turns
                             // into Empty.
                             var permissionsStream = this.WhenValueChanged(vm => vm.GroupPermissions);
                             var fullNameFlagStream = _nameFormatService.IsFamilyNameFirstStream;

                             // Recomputes whenever the extension, the permissions or the name
                             // order changes, so the dialog title follows the name-format setting.
                             return extensionStream.CombineLatest(permissionsStream,
                                                                  fullNameFlagStream,
                                                                  (extension, permissions, isFamilyNameFirst) =>
                                                                  {
                                                                      if (permissions is null || extension is null || extension.IsAIAgent)
                                                                          return SetOrEditStatusParams.Empty;

                                                                      // Access is granted when any group of the extension
                                                                      // has a matching permission entry with the flag set.
                                                                      // For example, extension groups {1,2} with
                                                                      // permissions {2: CanSetStatus} allow setting.
                                                                      var canSetStatus = extension.BridgeInfo.Groups.Any(grp => permissions.Any(gp => gp.GroupId == grp.GroupId && gp.CanSetStatus));
                                                                      var args = default(SelectFwProfileDialogVmArgs);

                                                                      if (canSetStatus)
                                                                          args = new SelectFwProfileDialogVmArgs(contact.ProfileGuid,
                                                                                                                 extension.FullNumber,
                                                                                                                 contact.GetDisplayName(isFamilyNameFirst),
                                                                                                                 extension.FwProfileType);

                                                                      // Set and edit are checked separately, so a user may
                                                                      // have only one of the two actions.
                                                                      var canEditFwProfile = extension.BridgeInfo.Groups.Any(grp => permissions.Any(gp => gp.GroupId == grp.GroupId && gp.CanEditStatus));
                                                                      var editArgs = default(EditFwProfilesArgs);

                                                                      // A missing forwarding profile type is passed as the
                                                                      // type's default value.
                                                                      if (canEditFwProfile)
                                                                          editArgs = new EditFwProfilesArgs(contact.ProfileGuid,
                                                                                                            extension.FullNumber,
                                                                                                            extension.FwProfileType.GetValueOrDefault());

                                                                      // Empty stands in for "no rights", so callers can
                                                                      // compare against it and DistinctUntilChanged
                                                                      // collapses repeats.
                                                                      return !canSetStatus && !canEditFwProfile
                                                                                 ? SetOrEditStatusParams.Empty
                                                                                 : new SetOrEditStatusParams(args, editArgs);
                                                                  });
                         })
              .DistinctUntilChanged()
              .Do(param => Logger.Debug("Ext control params: {ExtControlParams}", param))
              .ObserveOn(SchedulerProvider.Main);
    }

    /// <summary>
    /// A null Args or EditArgs means that action is not allowed. Record equality lets
    /// DistinctUntilChanged suppress identical results.
    /// </summary>
    public sealed record SetOrEditStatusParams(SelectFwProfileDialogVmArgs Args, EditFwProfilesArgs EditArgs)
    {
        public static readonly SetOrEditStatusParams Empty = new(null, null);
        public bool CanSetStatus => Args is not null;
        public bool CanEditFwProfiles => EditArgs is not null;
    }
}
