using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Reactive;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData.Binding;

namespace _talraNo.Controls
{
    public sealed class DurationVm : ReactiveObject, IActivatableViewModel
    {
        [ObservableAsProperty] public string TimerValue { get; } = default!;

        [Reactive] public DateTime? StartedAt { get; set; } = null;

        public ViewModelActivator Activator { get; } = new();

        public Data.Util.DebugTools.InstanceCounter<DurationVm> _counter = new();

        private readonly string timerKey =
            $"{nameof(DurationVm)} {DateTime.UtcNow.ToEpoch()} {Guid.NewGuid().ToString().Replace("-", "")}";

        public DurationVm(ITimerProvider timerProvider)
        {
            // This subscription exists only while the view is active.
            this.WhenActivated(subscriptions =>
            {
                _counter.TrackActivation(subscriptions);

                // SwitchMap drops the previous tick stream whenever StartedAt changes, so only the
                // latest start time is ever shown.
                this.WhenValueChanged(x => x.StartedAt)
                    .SwitchMap(time =>
                    {
                        if (time == null)
                        {
                            return Observable.Return(string.Empty);
                        }

                        // Each tick recomputes the elapsed time from the start, so missed or late
                        // ticks never accumulate drift.
                        return timerProvider.OneSecondStream.Select(_ =>
                            time.Value.TimePassed(true).FormatHourMinSec());
                    })
                    .ToPropertyEx(this, vm => vm.TimerValue)
                    .DisposeWith(subscriptions);
            });
        }
    }
}
