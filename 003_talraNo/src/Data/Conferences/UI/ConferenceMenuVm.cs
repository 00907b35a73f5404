using System;
using System.Windows.Input;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.UI;
using ReactiveUI;

namespace _talraNo.Data.Conferences.UI;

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
