using System.Reactive.Disposables;
using _talraNo.Data.Shell.Navigation;
using _talraNo.Data.Util.DebugTools;
using _talraNo.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Util.ReactiveUI;

/// <summary>
/// Base page: resolves its view model and dialogs from its own DI scope, which lives until the page
/// unloads.
/// </summary>
public class BaseSollavexReactivePage<TVm> : ReactivePage<TVm> where TVm : BaseReactiveActivatableVm
{
    public BaseSollavexReactivePage()
    {
        _pageScope = App.CreateScope();
        _subscriptions = [];

        _dialogFactory = Get<IDialogFactory>();
        _dialogManager = Get<IDialogManager>();

        var vm = Get<TVm>();
        // Both the new ViewModel property and the base one are set, so bindings through
        // ReactivePage see the same instance.
        ViewModel = vm;
        base.ViewModel = vm;

        // Page-level subscriptions are tied to the first activation; they are disposed on
        // deactivation or on unload.
        this.WhenActivated(subscriptions => subscriptions.Add(_subscriptions));
        Unloaded += BaseSollavexReactivePage_Unloaded;
    }

    public TVm ViewModel { get; }

    /// <summary>
    /// Hides the dialog when the page's subscriptions are disposed, i.e. on deactivation or unload.
    /// </summary>
    protected void HideDialogOnNavigation(ContentDialog dialog)
    {
        _subscriptions.Add(Disposable.Create(dialog.Hide));
    }

    protected virtual void OnDestroy()
    {
    }

    protected T Get<T>() where T : class
    {
        return _pageScope.ServiceProvider.GetRequiredService<T>();
    }

    protected void RegisterConfirmationDialog<T>(
        Interaction<T, InteractionResult> interaction,
        string contentKey,
        string confirmKey,
        string cancelKey = "t_Cancel/Text",
        string titleKey = "t_ConfirmAction/Text")
    {
        this
            .WhenActivated(subscriptions => interaction
                .RegisterDialogInteractionHandler(_ => _dialogFactory.CreateConfirmationDialog(
                    this.XamlRoot,
                    contentKey,
                    confirmKey,
                    cancelKey,
                    titleKey),
                    dialogManager: _dialogManager)
                .DisposeWith(subscriptions));
    }

    private void BaseSollavexReactivePage_Unloaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes first so the clean-up runs once even if Unloaded fires again.
        Unloaded -= BaseSollavexReactivePage_Unloaded;
        OnPageDestroy();
    }

    private void OnPageDestroy()
    {
        _subscriptions.Dispose();
        _subscriptions.Clear();

        // The scope is disposed before OnDestroy, so overrides must not resolve services through
        // Get.
        _pageScope.Dispose();
        OnDestroy();
    }

    protected void InitInstanceCounter<TPage>(TPage self) where TPage : class, IViewFor<TVm>
    {
        if (_instanceCounter != null)
        {
            throw new InvalidOperationException("This method may be called only once");
        }

        var counter = new InstanceCounter<TPage>();
        counter.TrackViewActivation(self);

        _instanceCounter = counter;
    }

    private readonly IServiceScope _pageScope;
    private object? _instanceCounter;
    protected readonly CompositeDisposable _subscriptions;

    protected readonly IDialogFactory _dialogFactory;
    protected readonly IDialogManager _dialogManager;
}

public abstract class BaseSollavexArgsReactivePage<TVm, TArgs> : BaseSollavexReactivePage<TVm>, IArgsUpdatablePage
    where TVm : BaseReactiveActivatableVm
{
    protected abstract void OnArgs(TArgs args);

    /// <summary>
    /// Arguments of another type, or null, are ignored.
    /// </summary>
    void IArgsUpdatablePage.OnArgsUpdate(object? args)
    {
        if (args is TArgs typedArgs)
        {
            OnArgs(typedArgs);
        }
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (e.Parameter is TArgs typedArgs)
        {
            OnArgs(typedArgs);
        }
    }
}
