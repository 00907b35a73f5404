using System.Reactive.Disposables;
using _talraNo.Data.Util;

namespace _talraNo.Data.Panel.UI
{
    public sealed partial class AllParticipantsPage : 
        _talraNo.Data.Panel.UI.AllParticipantsPageReactive
    {
        private readonly _talraNo.Data.Util.ISchedulerProvider _schedulerProvider;
        private readonly _talraNo.Data.Util.ILocalizationService _localizationService;

        public AllParticipantsPage()
        {
            this.InitializeComponent();
            _schedulerProvider = global::_talraNo.App.GetService<_talraNo.Data.Util.ISchedulerProvider>();

            _localizationService = global::_talraNo.App.GetService<_talraNo.Data.Util.ILocalizationService>();
            this.ViewModel = global::_talraNo.App.GetReactiveVm<_talraNo.Data.Panel.UI.AllParticipantsPageVM>();
            ReactiveUI.ViewForMixins.WhenActivated(this, RegisterNotificationHandler);

        }

        private void RegisterNotificationHandler(System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            System.Reactive.Linq.Observable.Merge(ViewModel!.ErrorMessageStream, ViewModel.ExtensionActionsVm.ErrorMessageStream)
                .RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
                .DisposeWith(subscriptions);
        }


        private void MenuFlyout_Opening(object sender, object e)
        {
            if (ViewModel is not null && sender is Microsoft.UI.Xaml.Controls.MenuFlyout menu)
                AgentContextMenuHelper.SetupMenuItems
                    (_localizationService , ViewModel.ExtensionActionsVm.MakeCall, 
                        ViewModel.ExtensionActionsVm.CreateChat, 
                        ViewModel.ExtensionActionsVm.SendEmail, 
                        ViewModel.SetAgentLogStatusCommand, 
                        ViewModel.SetAllAgentsLogStatusCommand, 
                        menu);
        }
    }
}
