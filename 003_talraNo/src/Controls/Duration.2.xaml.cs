/*
 * Shows a running elapsed-time string for a start moment. The control's Start property is pushed
 * into a DurationVm, whose activation pipeline restarts a one-second timer on each new start value
 * and publishes the formatted elapsed time as TimerValue. The callback writes only into an
 * existing ViewModel, so the view model must be assigned before changes to Start have any effect.
 */
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

/// <summary>
/// Non-generic base so the XAML-declared control can inherit ReactiveUserControl&lt;DurationVm&gt;,
/// because XAML cannot name a generic base type.
/// </summary>
public class DurationReactive : ReactiveUserControl<DurationVm>;

public sealed partial class Duration
{
    public static readonly DependencyProperty StartProperty = DependencyProperty.Register(
        nameof(Start),
        typeof(DateTime),
        typeof(Duration),
        new PropertyMetadata(null,
            (source, args) => {
                if (source is not Duration duration) return;

                // A null or non-DateTime value is ignored, so clearing Start leaves the view
                // model's StartedAt unchanged.
                if (args.NewValue is not DateTime newDate) return;

                if (duration.ViewModel is { } vm) {
                    vm.StartedAt = newDate;
                }
            }
        )
    );

    public DateTime? Start {
        get => (DateTime?)GetValue(StartProperty);
        set => SetValue(StartProperty, value);
    }

    public Duration()
    {
        ViewModel = App.GetReactiveVm<DurationVm>();

        this.WhenActivated(_ => {
        });
        InitializeComponent();
    }
}

public class DurationVm : ReactiveObject, IActivatableViewModel
{
    [ObservableAsProperty]
    public string? TimerValue { get; }

    [Reactive]
    public DateTime? StartedAt { get; set; }

    public ViewModelActivator Activator { get; } = new ViewModelActivator();

    public DurationVm(ISchedulerProvider provider)
    {

        this.WhenActivated((CompositeDisposable subscriptions) => {

            this
               .WhenValueChanged(x => x.StartedAt)
               .WhereNotNull()
               .SwitchMap(time =>
                    Observable.Interval(TimeSpan.FromSeconds(1), provider.Main)
                       .StartWith(0)
                       .Select(_ => time)
                )
               .Select(time => time.HasValue ? DateTimeUtils.TimePassed(time.Value, true) : TimeSpan.Zero)
               .Select(passed => DateTimeUtils.FormatHourMinSec(passed))
               .ToPropertyEx(this, vm => vm.TimerValue)
               .DisposeWith(subscriptions);
        });

    }
}
