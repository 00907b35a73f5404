/*
 * Exposes a nullable start time as a dependency property on a reactive user control and copies
 * each change into the view model's StartedAt. The view model comes from App.GetReactiveVm in the
 * constructor. The static change callback then reaches that view model through the control that
 * raised the change.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.UI.Xaml;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Reactive;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData.Binding;

namespace _talraNo.Controls
{
    public class DurationReactive : ReactiveUserControl<DurationVm>
    {
    }

    public sealed partial class Duration
    {
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register(
            nameof(Start),
            typeof(DateTime),
            typeof(Duration),
            new PropertyMetadata(null, OnStartUpdated)
        );

        public DateTime? Start
        {
            get => (DateTime?)GetValue(StartProperty);
            set => SetValue(StartProperty, value);
        }

        public Duration()
        {
            // Assigned before InitializeComponent so that a Start value set while the markup loads
            // does not hit the callback's early return on a missing view model.
            ViewModel = App.GetReactiveVm<DurationVm>();
            InitializeComponent();
            this.WhenActivated(static (Action<IDisposable> _) =>
            {
            });
        }

        private static void OnStartUpdated(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            if (source is not Duration dur || dur.ViewModel is not { } vm)
            {
                return;
            }

            if (args.NewValue == null)
            {
                vm.StartedAt = null;
            }

            // A null value also reaches this check and returns here, so StartedAt stays null. A
            // time equal to the old one is skipped, so the view model is not written again.
            if (args.NewValue is not DateTime timeValue || timeValue.Equals(args.OldValue))
            {
                return;
            }

            vm.StartedAt = timeValue;
        }
    }
}
