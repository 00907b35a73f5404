using System;
using System.Windows.Input;
using _talraNo.Attributes;
using Microsoft.UI.Xaml.Controls;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.UI;
using ReactiveUI;

namespace _talraNo.Data.Conferences.UI;

[Navigate(GoBack = false)]
public sealed partial class ConferenceMenuPage
{
    public ConferenceMenuPage()
    {
        InitializeComponent();
        this.InitInstanceCounter<ConferenceMenuPage>(this);
    }

    private void ListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Only ConferenceMenuItem entries carry a category; any other clicked item is rejected
        // with an exception rather than ignored.
        if (e.ClickedItem is not ConferenceMenuItem item) throw new ArgumentException("Wrong argument type.", nameof(e));
        ViewModel.NavigateToSelectedConferencePage.CheckAndExecute(item.Type);
    }
}

public sealed class ConferenceMenuVm : BaseReactiveActivatableVm
{
    private readonly INavigationService _navigationService;
    private readonly IWebclientLinkRunner _webclientLinkRunner;

    public ICommand NavigateToSelectedConferencePage { get; }

    public ConferenceMenuVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        INavigationService navigationService,
        IWebclientLinkRunner webclientLinkRunner)
        : base(schedulerProvider, loggerFactory.Get<ConferenceMenuVm>(), asserts)
    {
        this.InitInstanceCounter<ConferenceMenuVm>(this);
        _navigationService = navigationService;
        _webclientLinkRunner = webclientLinkRunner;
        NavigateToSelectedConferencePage = ReactiveCommand.Create<ConferenceMenuCategoryType>(NavigateToConferencePage);
    }

    /// <summary>
    /// Quick meeting and webinar hand off to the web client, while new and scheduled conferences
    /// navigate inside the app.
    /// </summary>
    private void NavigateToConferencePage(ConferenceMenuCategoryType categoryType)
    {
        switch (categoryType)
        {
            case ConferenceMenuCategoryType.QuickMeeting:
                _webclientLinkRunner.Run(IWebclientLinkRunner.Destination.Conferences);
                break;
            case ConferenceMenuCategoryType.Webinar:
                _webclientLinkRunner.Run(IWebclientLinkRunner.Destination.ConferenceNew);
                break;
            case ConferenceMenuCategoryType.NewConference:
                _navigationService.NavigateToScheduleConferencePage();
                break;
            case ConferenceMenuCategoryType.ScheduledConferences:
                _navigationService.NavigateToConferenceListPage(false);
                break;
            // A category without a case here, including any value added to the enum later, throws
            // instead of doing nothing, so every new menu entry needs its own branch.
            default:
                throw new ArgumentOutOfRangeException(nameof(categoryType));
        }
    }
}

public class ReactiveConferencePage : BaseSollavexReactivePage<ConferenceVm>;
