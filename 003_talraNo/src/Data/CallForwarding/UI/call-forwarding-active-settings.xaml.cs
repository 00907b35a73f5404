/*
 * Hosts the call-forwarding "active status" settings page: it resolves its view model and dialog
 * services from App and binds the page to the view model. On each activation, it wires four
 * view-model interactions to dialog handlers, one for each kind of setting. Item clicks in three
 * list views trigger the matching view-model command. The navigation parameter must be set on the
 * view model before the page is usable.
 */
using System;
using System.Reactive.Disposables;
using _talraNo.Attributes;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.UI.Extensions;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Control = Microsoft.UI.Xaml.Controls.Control;

namespace _talraNo.Data.CallForwarding.UI;

[Navigate(GoBack = true)]
public sealed partial class CallForwardingActiveStatusSettingsPage : CallForwardingActiveStatusSettingsReactivePage
{
    /// <summary>
    /// Resolved once in the constructor and only passed on to the interaction handler extensions.
    /// </summary>
    private readonly ILocalizationService _localizationService;
    private readonly IDialogFactory _dialogFactory;
    private readonly IDialogManager _dialogManager;
    public CallForwardingActiveStatusSettingsPage()
    {
        InitializeComponent();

        _localizationService = App.GetService<ILocalizationService>();
        _dialogFactory = App.GetService<IDialogFactory>();
        _dialogManager = App.GetService<IDialogManager>();

        ViewModel = App.GetReactiveVm<CallForwardingActiveStatusSettingsVm>();
        // The view model is also the DataContext, so the XAML bindings resolve against it.
        DataContext = ViewModel;

        // WhenActivated disposes the subscriptions on deactivation, so handlers registered on each
        // activation don't pile up.
        this.WhenActivated(subscriptions => RegisterInteractionHandlers(ViewModel, subscriptions));
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // A null parameter also fails this pattern, so navigating without arguments throws.
        if (e.Parameter is not CallForwardingStatusSettingsArgs _)
            throw new ArgumentException("Wrong argument type.", nameof(e));

        ViewModel.Args = (CallForwardingStatusSettingsArgs)e.Parameter;
    }

    private void RegisterInteractionHandlers(CallForwardingActiveStatusSettingsVm viewModel,
        CompositeDisposable subscriptions)
    {
        // XamlRoot is passed as a delegate, so it is read when the handler calls it rather than at
        // registration.
        viewModel.CustomStatusMessageInteraction
            .RegisterCustomSettingsInteractionHandler(CallForwardingCustomSettingsType.CustomStatusMessage, () => XamlRoot, _dialogFactory, _dialogManager)
            .DisposeWith(subscriptions);

        viewModel.CustomProfileNameInteraction
            .RegisterCustomSettingsInteractionHandler(CallForwardingCustomSettingsType.CustomProfileName, () => XamlRoot, _dialogFactory, _dialogManager)
            .DisposeWith(subscriptions);
        
        viewModel.NoAnswerTimeoutInteraction
            .RegisterIntervalSettingsInteractionHandler(CallForwardingIntervalSettingsType.NoAnswerTimeout, () => XamlRoot, _dialogManager, _localizationService)
            .DisposeWith(subscriptions);

        // Unlike the other handlers, the destination handler also receives the view model itself.
        viewModel.DestinationInteraction
            .RegisterDestinationSettingsInteractionHandler(viewModel, () => XamlRoot, _dialogManager, _localizationService)
            .DisposeWith(subscriptions);
    }

    private void CustomSettingsListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not FrameworkElement element)
            throw new ArgumentException("Wrong argument type.", nameof(e));

        // The item's DataContext is cast directly, so a value of another type throws
        // InvalidCastException here.
        ViewModel.GetShowDialogCommand((CallForwardingCustomSettingsType)element.DataContext)
            .CheckAndExecute(null);
    }

    private void NoAnswerTimeoutSettingsListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Only the item's type is checked; its DataContext is unused because there is one timeout
        // dialog.
        if (e.ClickedItem is not FrameworkElement)
            throw new ArgumentException("Wrong argument type.", nameof(e));

        ViewModel.ShowNoAnswerTimeoutDialog
            .CheckAndExecute(null);
    }

    private void DestinationSettingsListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not FrameworkElement { DataContext: var dataContext })
            throw new ArgumentException("Wrong argument type.", nameof(e));

        // A DataContext that isn't a destination type, including null, is silently ignored rather
        // than thrown on.
        if (dataContext is not CallForwardingDestinationSettingsType settingsType)
            return;
        ViewModel.ShowDestinationSettingsDialog
            .CheckAndExecute(settingsType);
    }
}
