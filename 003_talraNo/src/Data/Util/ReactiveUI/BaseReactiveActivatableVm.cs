using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Util.ReactiveUI;

public class BaseReactiveActivatableVm
    : BaseReactiveVm, IActivatableViewModel
{
    /// <summary>
    /// Holds every command and its cancellation hook created by CreateDisposableCommand.
    /// </summary>
    private readonly CompositeDisposable _disposableCommand = new();

    // prevent accidental misuse of InitInstanceCounter
    private bool _instanceCounterInited;

    public BaseReactiveActivatableVm(ISchedulerProvider schedulerProvider, ILogger logger, IAsserts asserts) : base(
        schedulerProvider, logger, asserts)
    {
        this.WhenActivated(subscriptions =>
        {
            // A disposed CompositeDisposable disposes anything added later at once, so commands do
            // not survive the first deactivation and are not rebuilt on reactivation.
            _disposableCommand.DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// WhenActivated blocks registered in the constructor attach to this activator.
    /// </summary>
    public ViewModelActivator Activator { get; } = new();

    /// <summary>
    ///     Creates disposable command. Disposes when vm is deactivated.
    ///     CAUTTION(HIGH): If observable is infinite and neve completes, command CANT be disposed and wont emmit any values.
    /// </summary>
    protected ReactiveCommand<TIn, TOut> CreateDisposableCommand<TIn, TOut>(
        Func<TIn, IObservable<TOut>> createCommandStreamFunc, IObservable<bool>? canExecute = null)
    {
        var cancellation = new Subject<Unit>();

        // Registered before the command, and CompositeDisposable disposes in insertion order, so
        // running executions are cut before the command itself is disposed.
        Disposable.Create(() =>
        {
            // Completes every in-flight execution through TakeUntil before the subject is
            // disposed.
            cancellation.OnNext(Unit.Default);
            cancellation.Dispose();
        }).DisposeWith(_disposableCommand);

        return ReactiveCommand
            .CreateFromObservable<TIn, TOut>(args => createCommandStreamFunc(args).TakeUntil(cancellation), canExecute)
            .DisposeWith(_disposableCommand);
    }

    /// <summary>
    ///     Creates disposable command without params (Unit type). Disposes when vm is deactivated.
    ///     CAUTTION(HIGH): If observable is infinite and neve completes, command CANT be disposed and wont emmit any values.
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
            .CreateFromObservable<TOut>(() => createCommandStreamFunc().TakeUntil(cancellation), canExecute)
            .DisposeWith(_disposableCommand);
    }

    protected ReactiveCommand<Unit, Unit> CreateDisposableCommand(
        Func<Task> createCommandStreamFunc,
        IObservable<bool>? canExecute = null,
        IScheduler? scheduler = null)
    {
        // Reuses the Unit overload for cleanup; exceptions from a task whose subscription was
        // already cut are not rethrown.
        return CreateDisposableCommand(() => Observable.FromAsync(createCommandStreamFunc,
            new TaskObservationOptions(scheduler, ignoreExceptionsAfterUnsubscribe: true)), canExecute);
    }

    protected void InitInstanceCounter<T>(T self) where T : BaseReactiveActivatableVm
    {
        // Hooks this instance's counter into its activation cycle.
        InitInstanceCounterImplementation<T>(self).TrackVmActivation(self);
        _instanceCounterInited = true;
    }
}
