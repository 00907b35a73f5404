#pragma warning disable 1591

using System;
using System.Reactive.Disposables;
using Microsoft.UI.Xaml;
using ReactiveUI;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.UI.Extensions;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.UI;

namespace _talraNo.Data.CallForwarding.UI
{
    /// <summary>
    /// CallForwardingInactiveStatusSettingsPage
    /// </summary>
    [global::_talraNo.Attributes.NavigateAttribute(GoBack = true)]
    public sealed partial class CallForwardingInactiveStatusSettingsPage : global::_talraNo.Data.CallForwarding.UI.CallForwardingInactiveStatusSettingsReactivePage, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private readonly global::_talraNo.Data.Util.ILocalizationService _localizationService;
        private readonly global::_talraNo.UI.IDialogFactory _dialogFactory;
        private readonly global::_talraNo.UI.IDialogManager _dialogManager;

        /// <summary>
        /// CallForwardingInactiveStatusSettingsPage
        /// </summary>
        public CallForwardingInactiveStatusSettingsPage()
        {
            InitializeComponent();
            _localizationService = App.GetService<_talraNo.Data.Util.ILocalizationService>();
            _dialogFactory = App.GetService<_talraNo.UI.IDialogFactory>();
            _dialogManager = App.GetService<_talraNo.UI.IDialogManager>();

            ViewModel = App.GetReactiveVm<CallForwardingInactiveStatusSettingsVm>();
            DataContext = ViewModel;

            this.WhenActivated(
                subscriptions => {
                    RegisterInteractionHandlers(ViewModel, subscriptions);
                });
        }

        protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            if (e.Parameter == null || e.Parameter is not CallForwardingStatusSettingsArgs)
                throw new ArgumentException("Wrong argument type.", nameof(e));
    
            ViewModel.Args = (CallForwardingStatusSettingsArgs)e.Parameter;
        }

        private void RegisterInteractionHandlers(CallForwardingInactiveStatusSettingsVm viewModel,
            System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            viewModel.CustomStatusMessageInteraction.RegisterCustomSettingsInteractionHandler(CallForwardingCustomSettingsType.CustomStatusMessage,
                () => this.XamlRoot, _dialogFactory, _dialogManager).DisposeWith(subscriptions);
            viewModel.CustomProfileNameInteraction.RegisterCustomSettingsInteractionHandler(CallForwardingCustomSettingsType.CustomProfileName,
                () => this.XamlRoot, _dialogFactory, _dialogManager).DisposeWith(subscriptions);
            viewModel.DestinationInteraction.RegisterDestinationSettingsInteractionHandler(viewModel,
                () => this.XamlRoot, _dialogManager, _localizationService).DisposeWith(subscriptions);
        }

        private void CustomSettingsListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (e.ClickedItem is not FrameworkElement clickedItem)
                throw new ArgumentException("Wrong argument type.", nameof(e));

            CallForwardingCustomSettingsType type;

            if (clickedItem.DataContext is CallForwardingCustomSettingsType data)
                type = data;
            else
                throw new ArgumentException("Wrong argument type.", nameof(e));

            ViewModel
                .GetShowDialogCommand(type)
                .CheckAndExecute(null);
        }

        private void DestinationSettingsListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (e.ClickedItem is not FrameworkElement clickedItem)
                throw new ArgumentException("Wrong argument type.", nameof(e));

            CallForwardingDestinationSettingsType type;

            if (clickedItem.DataContext is CallForwardingDestinationSettingsType data)
                type = data;
            else
                throw new ArgumentException("Wrong argument type.", nameof(e));

            ViewModel
                .ShowDestinationSettingsDialog
                .CheckAndExecute(type);
        }
    }
}

#pragma warning restore 1591
