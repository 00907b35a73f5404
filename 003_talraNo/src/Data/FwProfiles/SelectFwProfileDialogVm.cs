using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
namespace _talraNo.Data.FwProfiles;

/// <summary>
/// Dialog model for picking an extension's forwarding status; every stream is built on activation
/// and torn down on deactivation.
/// </summary>
public class SelectFwProfileDialogVm : BaseReactiveActivatableVm
{
    [ObservableAsProperty]
    public string Title { get; }

    [ObservableAsProperty]
    public string CurrentStatusLabel { get; }

    [ObservableAsProperty]
    public ReadOnlyList<FwProfileOption> Items { get; }

    [Reactive]
    public FwProfileOption SelectedItem { get; set; }

    [ObservableAsProperty]
    public string Error { get; }

    public ReactiveCommand<FwProfileOption, OperationResult> ChangeStatus { get; }

    [Reactive]
    public SelectFwProfileDialogVmArgs Args { get; set; }


    public SelectFwProfileDialogVm(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts, IFwProfilesService fwProfilesService, Profiles.IProfileRegistry profileRegistry, ILocalizationService localizationService)
        : base(schedulerProvider, loggerFactory.Get<SelectFwProfileDialogVm>(), asserts)
    {
        this.InitInstanceCounter<SelectFwProfileDialogVm>(this);
        // The command stays disabled until a non-empty option list arrives, so an empty or null
        // list blocks status changes.
        var canExecute = this.WhenValueChanged(vm => vm.Items, true)
            .Select(items => items != null && items.IsNotEmpty())
            .DistinctUntilChanged();
        ChangeStatus = ReactiveCommand.CreateFromObservable<FwProfileOption, OperationResult>(
            profile => Args != null
                ? fwProfilesService.SelectFwProfile(Args.ProfileGuid, Args.ExtensionNumber, profile.Type)
                : RxExtensions.EmptyResult,
            canExecute);
        this.WhenActivated(
            subscriptions =>
            {
                ChangeStatus
                    .DisposeWith(subscriptions);
                // A new Args emits a success, which clears any error left from an earlier
                // extension; only failed results produce error text.
                Observable.Merge(ChangeStatus, this.WhenValueChanged(vm => vm.Args, true)
                        .Select(_ => OperationResult.Success()))
                    .Select(result => result.IsSuccess()
                        ? null
                        : localizationService.GetErrorText(result.Error))
                    .ToPropertySollavex(this, vm => vm.Error)
                    .DisposeWith(subscriptions);
                // SwitchMap drops the option stream of the previous Args, so options for an old
                // extension never overwrite the current list.
                this.WhenValueChanged(vm => vm.Args)
                    .WhereNotNull()
                    .SwitchMap(args => args != null ? fwProfilesService.GetFwOptionsStream(args.ProfileGuid, args.ExtensionNumber, requestCustomNames: true, logger: Logger) : Observable.Return<ReadOnlyList<FwProfileOption>>(ReadOnlyList<FwProfileOption>.Empty))
                    .ToPropertySollavex(this, vm => vm.Items)
                    .DisposeWith(subscriptions);
                // Preselects the option matching the current status; if none matches, SelectedItem
                // becomes null.
                this.WhenValueChanged(vm => vm.Items)
                    .WhereNotNull()
                    .Select(items => items.FirstOrDefault(item => item.Type == Args?.CurrentFwProfile))
                    .BindTo(this, vm => vm.SelectedItem)
                    .DisposeWith(subscriptions);
                this.WhenValueChanged(vm => vm.Args)
                    .WhereNotNull()
                    .Select(args => localizationService.GetString("t_SetStatusHeader/Text", args.Name.IfEmpty(args.ExtensionNumber)))
                    .ToPropertySollavex(this, vm => vm.Title)
                    .DisposeWith(subscriptions);
                // The label stays empty until both Args and Items are present and the current
                // status is among the options.
                this.WhenAnyValue(vm => vm.Args, vm => vm.Items, (args, items) =>
                    {
                        if (args == null || items == null)
                        {
                            return string.Empty;
                        }

                        var currentFwOption = items.FirstOrDefault(item => item.Type == args?.CurrentFwProfile);
                        if (currentFwOption == null)
                        {
                            return string.Empty;
                        }

                        return localizationService.GetString("t_CurrentStatusIs/Text", currentFwOption.Name);
                    })
                    .ToPropertySollavex(this, vm => vm.CurrentStatusLabel)
                    .DisposeWith(subscriptions);
            });
    }
}

public record SelectFwProfileDialogVmArgs(string ProfileGuid, string ExtensionNumber, string Name, FwProfileType? CurrentFwProfile);
