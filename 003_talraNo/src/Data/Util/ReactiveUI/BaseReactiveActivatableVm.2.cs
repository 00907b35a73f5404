using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Util.ReactiveUI;

/// <summary>
/// Base view model implementing IActivatableViewModel.
/// Creates commands releasing observable references on command deactivation to avoid leaking resources.
/// </summary>
public class BaseReactiveActivatableVm : BaseReactiveVm, IActivatableViewModel
{
    private readonly CompositeDisposable _disposableCommand = new();
    private readonly Subject<Unit> _deactivated = new();
    private bool _instanceCounterInited;

    public ViewModelActivator Activator { get; } = new();

    public BaseReactiveActivatableVm(ISchedulerProvider schedulerProvider, ILogger logger, IAsserts asserts)
        : base(schedulerProvider, logger, asserts)
    {
        /* ending running command executions here whenever vm is deactivated */
        this.WhenActivated(subscriptions =>
            Disposable.Create(() => _deactivated.OnNext(Unit.Default)).DisposeWith(subscriptions));
        /* releasing disposable command here when vm is disposed */
        _disposableCommand.DisposeWith(Disposables);
    }

    /// <summary>
    /// Creates command.
    /// Adds observable references release to viewModel clean up when command is no more used.
    /// </summary>
    protected ReactiveCommand<TIn, TOut> CreateDisposableCommand<TIn, TOut>(
        Func<TIn, IObservable<TOut>> createCommandStreamFunc, IObservable<bool>? canExecute = null)
    {
        // Each command gets its own cancellation subject, which is signalled and then disposed, in
        // that order, so running executions end before the subject goes away.
        var cancellation = new Subject<Unit>();
        Disposable.Create(() =>
        {
            cancellation.OnNext(Unit.Default);
            cancellation.Dispose();
        }).DisposeWith(_disposableCommand);

        return ReactiveCommand
            .CreateFromObservable<TIn, TOut>(
                arg => createCommandStreamFunc(arg).TakeUntil(cancellation.Merge(_deactivated)), canExecute).DisposeWith(_disposableCommand);
    }

    /// <summary>
    /// Creates command using a function that doesn't takes any parameters.
    /// Adds observable references release to viewModel clean up when command is no more used.
    /// </summary>
    protected ReactiveCommand<Unit, TOut> CreateDisposableCommand<TOut>(
        Func<IObservable<TOut>> createCommandStreamFunc, IObservable<bool>? canExecute = null)
    {
        var cancellation = new Subject<Unit>();
        Disposable.Create(() =>
        {
            cancellation.OnNext(Unit.Default);
            cancellation.Dispose();
        }).DisposeWith(_disposableCommand);

        return ReactiveCommand
            .CreateFromObservable(() => createCommandStreamFunc().TakeUntil(cancellation.Merge(_deactivated)), canExecute).DisposeWith(_disposableCommand);
    }

    /// <summary>
    /// Creates command whose task results are observed on the provided scheduler, if any
    /// </summary>
    protected ReactiveCommand<Unit, Unit> CreateDisposableCommand(
        Func<Task> createCommandStreamFunc, IObservable<bool>? canExecute = null, IScheduler? scheduler = null) =>
        CreateDisposableCommand(
            () => Observable.FromAsync(
                createCommandStreamFunc, new TaskObservationOptions(scheduler, true)), canExecute);

    /// <summary>
    /// Call inside a constructor, with itself as a param. Works only for derived 'sealed' classes. 
    /// </summary>
    /// <typeparam name="T">Type of the derived self class.</typeparam>
    protected void InitInstanceCounter<T>(T self) where T : BaseReactiveActivatableVm
    {
        // The counter is fed by this object's activation, so it counts active instances of T, not
        // constructed ones.
        InitInstanceCounterImplementation(self).TrackVmActivation(self);
        _instanceCounterInited = true;
    }
}
