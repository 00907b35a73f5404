/*
 * Exposes one BLF key as a bindable view model whose title, text, colour and left-text flag follow
 * the observable streams passed to the constructor. Each stream is bound to its property with
 * ToPropertyEx, and every helper, together with the instance counter, is added to one
 * CompositeDisposable, so a single Dispose call ends all of them. Until a stream emits, Title and
 * Text read as empty strings and Color as Grey. LeftIcon is fixed when the object is built.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Shell.BLF;

public sealed class BlfItem : ReactiveObject, IDisposable
{
    private readonly InstanceCounter<BlfItem> _counter = new();
    private readonly CompositeDisposable _subscription = new();

    private bool _disposed = false;

    private ObservableAsPropertyHelper<BlfColor> _color;

    public BlfItem(
        IBlf blf,
        IObservable<string> title,
        IObservable<string> text,
        IObservable<BlfColor> colorStream,
        bool leftIcon, IObservable<bool> leftText)
    {
        Blf = blf;
        LeftIcon = leftIcon;
        // LeftText has no initial value here, so it reads false until the stream emits.
        _   = leftText.ToPropertyEx(this, vm => vm.LeftText)        .DisposeWith(_subscription);
        _   = text.ToPropertyEx(this, vm => vm.Text, string.Empty)  .DisposeWith(_subscription);
        _   = title.ToPropertyEx(this, vm => vm.Title, string.Empty).DisposeWith(_subscription);
        _ = colorStream.ToPropertyEx(this, vm => vm.Color, BlfColor.Grey) .DisposeWith(_subscription);
        _counter.DisposeWith(_subscription);
    }

    [ObservableAsProperty]
    public BlfColor Color => _color?.Value ?? default;

    public IBlf Blf { get; }

    private ObservableAsPropertyHelper<string> _title;
    [ObservableAsProperty]
    public string Title => _title?.Value;

    private ObservableAsPropertyHelper<string> _text;
    [ObservableAsProperty]
    public string Text => _text?.Value;

    public bool LeftIcon { get; }
    private ObservableAsPropertyHelper<bool> _leftText;
    [ObservableAsProperty]
    public bool LeftText => _leftText?.Value ?? false;

    public void Dispose()
    {
        // The flag makes Dispose idempotent, so a second call does not dispose the subscriptions
        // again.
        if (_disposed) return;
        _disposed = true;
        _subscription?.Dispose();
    }
}
