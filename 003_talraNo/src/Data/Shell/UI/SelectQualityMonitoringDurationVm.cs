using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Destructurama.Attributed;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Shell.UI;

/// <summary>
/// Drives the dialog where the user picks how many days call-quality monitoring runs; the header
/// names the active user.
/// </summary>
public class SelectQualityMonitoringDurationVm : ReactiveObject, IActivatableViewModel
{
    private readonly string _durationText;
    private MonitoringDuration _monitoringDuration;
    private ObservableAsPropertyHelper<string> _header;

    public SelectQualityMonitoringDurationVm(
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        INameFormatService nameFormatService,
        ILocalizationService locService)
    {
        // One day is the default choice.
        MonitoringDuration = MonitoringDuration.Days1;

        Activator = new ViewModelActivator();
        this.WhenActivated(subscriptions =>
        {
            // Header stays null until a profile is active, because an empty or missing guid emits
            // nothing.
            _header = profileRegistry
                .GetActiveProfileGuidStream()
                .SwitchMap(guid =>
                {
                    if (string.IsNullOrEmpty(guid))
                    {
                        return Observable.Empty<string>();
                    }

                    // Recomputed whenever the name order setting or the user info changes. If both
                    // names are empty the number is shown, and if there is no user info an empty
                    // string is shown.
                    return Observable.CombineLatest(
                         nameFormatService.IsFamilyNameFirstStream,
                         myPhoneManager.MyInfoOrNullStream(guid),
                         (isFmFirst, myInfo) =>
                             myInfo is not null
                                 ? !string.IsNullOrEmpty(myInfo.FirstName) || !string.IsNullOrEmpty(myInfo.LastName)
                                     ? Name.FormatName(isFmFirst, myInfo.FirstName, myInfo.LastName)
                                     : myInfo.Number
                                 : string.Empty);
                })
                .Select(name => locService.GetString("t_SetQMonitorHeader/Text", [name]))
                .ToPropertyEx(this, vm => vm.Header)
                .DisposeWith(subscriptions);
        });

        PrimaryBtnText = locService.GetString("t_OK/Text");
        SecondaryBtnText = locService.GetString("t_Cancel/Text");
    }

    [ObservableAsProperty]
    public string Header => _header?.Value;

    public string PrimaryBtnText { get; }

    public string SecondaryBtnText { get; }

    [Reactive]
    public MonitoringDuration MonitoringDuration
    {
        get => _monitoringDuration;
        set => this.RaiseAndSetIfChanged(ref _monitoringDuration, value);
    }

    /// <summary>
    /// Relies on each MonitoringDuration value being its number of days, so Days1 gives one day.
    /// </summary>
    public TimeSpan Duration => TimeSpan.FromDays((int)MonitoringDuration);

    public ViewModelActivator Activator { get; }
}
