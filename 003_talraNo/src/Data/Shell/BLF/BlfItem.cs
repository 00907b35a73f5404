/*
 * Reactive view model for one BLF button. It wraps an IBlf and turns the supplied title, status,
 * text, color and left-text streams into read-only properties with ToPropertyEx. All subscriptions
 * and the instance counter go into one CompositeDisposable, which Dispose releases once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using _talraNo.Data.Extensions;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Shell.BLF
{
    public sealed class BlfItem : ReactiveObject, IDisposable
    {
        private readonly InstanceCounter<BlfItem> _counter = new();
        private readonly CompositeDisposable _subscription = new CompositeDisposable();
        private bool _disposed;

        public BlfItem(IBlf blf,
                       IObservable<string> title,
                       IObservable<ExtensionStatus> status,
                       IObservable<string> text,
                       IObservable<BlfColor> colorStream,
                       bool leftIcon,
                       IObservable<bool> leftText)
        {
            Blf = blf;

            LeftIcon = leftIcon;

            // Passing true defers each subscription until the property is first read, so the
            // initial value (false here, empty string for Text) shows until then.
            leftText.ToPropertyEx(this, vm => vm.LeftText, false, true).DisposeWith(_subscription);
            text.ToPropertyEx(this, vm => vm.Text, string.Empty, true).DisposeWith(_subscription);

            // A null status contributes an empty string, so the title still gets a second part to
            // join.
            var st = status.Select(b => b?.Message.Title ?? string.Empty);

            // No initial value is given, so ExtStatus stays null until status emits, and a null
            // status keeps it null.
            status.Select(s => s?.Type).ToPropertyEx(this, vm => vm.ExtStatus).DisposeWith(_subscription);

            // CombineLatest emits only after both title and the status title have emitted once, so
            // Title stays string.Empty until then.
            title.CombineLatest(st, XBindHelpers.Join)
                 .ToPropertyEx(this, vm => vm.Title, string.Empty, true)
                 .DisposeWith(_subscription);

            colorStream.ToPropertyEx(this, vm => vm.Color, BlfColor.Grey, true).DisposeWith(_subscription);

            // The instance counter is released along with the subscriptions, so it is kept exactly
            // as long as the item is alive.
            _counter.DisposeWith(_subscription);
        }

        public IBlf Blf { get; }

        [ObservableAsProperty]
        public ExtensionStatusType? ExtStatus { get; }

        [ObservableAsProperty]
        public BlfColor Color { get; }

        public bool LeftIcon { get; }

        [ObservableAsProperty]
        public string Title { get; }

        [ObservableAsProperty]
        public string Text { get; }

        [ObservableAsProperty]
        public bool LeftText { get; }

        public void Dispose()
        {
            // Repeated Dispose calls return here, so the composite is disposed only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _subscription?.Dispose();
        }
    }
}
