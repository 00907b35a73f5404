using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.Wrappers;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Helpers;
using Serilog;

namespace _talraNo.Data.Util.ReactiveUI;

/// <summary>
/// Base view model: owns a logger, asserts, schedulers and a CompositeDisposable that is disposed
/// with the view model.
/// </summary>
public class BaseReactiveVm : ReactiveValidationObject
{
    public BaseReactiveVm(ISchedulerProvider schedulerProvider, ILogger logger, IAsserts asserts)
    {
        Logger = logger;
        Asserts = asserts;
        SchedulerProvider = schedulerProvider;
        Disposables = [];
    }

    public ILogger Logger { get; }
    public IAsserts Asserts { get; }

    public ISchedulerProvider SchedulerProvider { get; }

    public IObservable<DialogResult> ShowError(Exception ex)
    {
        var exceptionErrorSource = new IErrorDialogSource.ExceptionErrorSource(ex);
        return ShowError(exceptionErrorSource);
    }

    public IObservable<DialogResult> ShowError(IErrorDialogSource errorSource)
    {
        // Currently shows nothing and reports Cancel at once, so callers awaiting the dialog
        // continue immediately.
        return Observable.Return(DialogResult.Cancel);
    }

    /// <summary>
    /// Runs the task and swallows any exception after logging it and awaiting the error dialog;
    /// callers never see the failure.
    /// </summary>
    protected async Task OnErrorShowDialogAsync(Func<Task> taskSource, string taskName)
    {
        try
        {
            await taskSource();
        }
        catch (Exception e)
        {
            Logger.Error(e, "Task \"{TaskName}\" failed", taskName);
            await ShowError(e);
        }
    }

    protected CompositeDisposable Disposables { get; }
    protected bool IsDisposed { get; private set; }

    protected void InitInstanceCounter<TVm>(TVm self) where TVm : BaseReactiveVm
    {
        InitInstanceCounterImplementation(self);
    }

    /// <summary>
    /// Callable once per instance and not after disposal; the counter is disposed together with the
    /// view model.
    /// </summary>
    protected InstanceCounter<TVm> InitInstanceCounterImplementation<TVm>(TVm self) where TVm : BaseReactiveVm
    {
        ObjectDisposedException.ThrowIf(IsDisposed, typeof(TVm).Name);
        
        if (_instanceCounter != null)
        {
            throw new InvalidOperationException("This method may be called only once");
        }
        
        var instanceCounter = new InstanceCounter<TVm>().DisposeWith(Disposables);
        _instanceCounter = instanceCounter;
        return instanceCounter;
    }

    private object? _instanceCounter;

    /// <summary>
    /// IsDisposed is set before the disposables are released, so InitInstanceCounter calls made
    /// during tear-down throw.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        IsDisposed = true;
        
        Disposables.Dispose();
        // Clear after Dispose empties the collection, so a repeated Dispose has nothing left to
        // release.
        Disposables.Clear();
    }
}

public static class BaseReactiveVmExtensions
{
    public static IObservable<T> OnErrorShowDialogAndComplete<T>(
        this IObservable<T> source,
        BaseReactiveVm vm,
        string streamName)
    {
        // The stream ends after the first error: it is logged, the dialog is shown, and the
        // sequence completes instead of faulting.
        return source.CatchErrorAndComplete(e =>
        {
            vm.Logger.Error(e, "Stream \"{StreamName}\" failed", streamName);
            return vm.ShowError(e);
        });
    }

    public static IObservable<OperationResult> OnErrorShowDialogAndComplete(
        this IObservable<OperationResult> source,
        BaseReactiveVm vm,
        string streamName)
    {
        // TakeUntil with a predicate still passes the first failing result before completing, so
        // SwitchMap gets to report it.
        return source.TakeUntil(result => result.IsFailure())
            .SwitchMap(result =>
            {
                if (!result.IsFailure())
                {
                    return Observable.Return(result);
                }

                vm.Logger.Error(result.Error, "Stream \"{StreamName}\" failed", streamName);
                // Waits for the dialog, then emits nothing, so subscribers see completion instead
                // of the failed result.
                return vm.ShowError(result.Error).SelectMany(_ => Observable.Empty<OperationResult>());
            });
    }

    /// <summary>
    /// Each guest is activated when the host activates and deactivated with the host's
    /// subscriptions.
    /// </summary>
    public static void CoActivate(this IActivatableViewModel host, params IActivatableViewModel[] guests)
    {
        host.WhenActivated(subscriptions =>
        {
            foreach (var guest in guests)
            {
                guest.Activator.Activate().DisposeWith(subscriptions);
            }
        });
    }

    public static ObservableAsPropertyHelper<TObj> ToPropertySollavex<TVm, TObj>(
        this IObservable<TObj> stream,
        TVm vm,
        System.Linq.Expressions.Expression<Func<TVm, TObj>> property,
        bool deferSubscription = false,
        IScheduler? scheduler = null)
        where TVm : BaseReactiveVm
    {
        ArgumentNullException.ThrowIfNull(stream);
        ArgumentNullException.ThrowIfNull(vm);
        ArgumentNullException.ThrowIfNull(property);
        // With no scheduler, every value is checked for the main thread; an explicit scheduler
        // must be the main one.
        stream = CheckSchedulerOrAssertMainThread(stream, vm, scheduler);

        return stream.ToPropertyEx(vm, property, deferSubscription, scheduler);
    }

    public static ObservableAsPropertyHelper<TObj> ToPropertySollavex<TVm, TObj>(
        this IObservable<TObj> stream,
        TVm vm,
        System.Linq.Expressions.Expression<Func<TVm, TObj>> property,
        TObj initialValue,
        bool deferSubscription = false,
        IScheduler? scheduler = null)
        where TVm : BaseReactiveVm
    {
        ArgumentNullException.ThrowIfNull(stream);
        ArgumentNullException.ThrowIfNull(property);
        stream = CheckSchedulerOrAssertMainThread(stream, vm, scheduler);

        return stream.ToPropertyEx(vm, property, initialValue, deferSubscription, scheduler);
    }

    private static IObservable<TObj> CheckSchedulerOrAssertMainThread<TVm, TObj>(IObservable<TObj> stream, TVm vm, IScheduler? scheduler)
    where TVm : BaseReactiveVm
    {
        if (scheduler is not null)
        {
            vm.ThrowIfNonMainScheduler(scheduler);
        }
        else
        {
            stream = stream.AssertMainThread(vm);
        }

        return stream;
    }

    public static IDisposable BindToSollavex<TObj, TVm, TProp>(
        this IObservable<TObj> stream,
        TVm vm,
        System.Linq.Expressions.Expression<Func<TVm, TProp>> property,
        object? conversionHint = null,
        IBindingTypeConverter? vmToViewConverterOverride = null)
        where TVm : BaseReactiveVm
    {
        return stream.AssertMainThread(vm).BindTo(vm, property, conversionHint, vmToViewConverterOverride);
    }

    private static IObservable<TObj> AssertMainThread<TVm, TObj>(this IObservable<TObj> stream, TVm vm)
        where TVm : BaseReactiveVm
    {
        return stream.Do(_ => vm.Asserts.AssertMainThread());
    }

    /// <summary>
    /// Compares by reference with SchedulerProvider.Main, so an equivalent scheduler from elsewhere
    /// is still rejected.
    /// </summary>
    private static void ThrowIfNonMainScheduler<TVm>(this TVm vm, IScheduler scheduler) where TVm : BaseReactiveVm
    {
        if (scheduler != vm.SchedulerProvider.Main)
        {
            throw new ArgumentException("Only main thread scheduler is allowed!");
        }
    }
}
