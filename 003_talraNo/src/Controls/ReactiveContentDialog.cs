/*
 * A ContentDialog base that owns a dependency-injection scope for its view model and ties reactive
 * subscriptions to the dialog's open and close events. The constructor builds the view model from
 * that scope and activates it at once. Actions registered with WhenActivated run on each Opened
 * event with a shared CompositeDisposable. Closed deactivates the view model, disposes the
 * subscriptions and the scope, then calls OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Greeting.UI;
using _talraNo.Themes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

namespace _talraNo.Controls;

public class ReactiveContentDialog<TViewModel> : ContentDialog, IActivatableView
    where TViewModel : ReactiveObject, IActivatableViewModel
{
    private object? _instanceCounter;
    public TViewModel ViewModel { get; }
    private readonly IServiceScope _dialogScope = App.CreateScope();
    private readonly CompositeDisposable _subscriptions = new();
    private readonly List<Action<CompositeDisposable>> _onActivatedAction = new();

    public ReactiveContentDialog(Func<IServiceScope, TViewModel>? viewModelFactory = null)
    {

        // Derived dialog classes would otherwise look up a style keyed by their own type; this
        // keeps the ContentDialog template.
        DefaultStyleKey = typeof(ContentDialog);
        
        IThemeSelector? themeSelector = App.GetService<IThemeSelector>();
        if (themeSelector != null)
        {
            RequestedTheme = themeSelector.GetCurrentTheme();
        }

        // A factory gets this dialog's scope; without one, the view model is resolved through the
        // overridable Get.
        ViewModel = viewModelFactory != null ? viewModelFactory(_dialogScope) : Get<TViewModel>();
        ViewModel.Activator.Activate();

        // Only actions registered before the dialog opens run for that opening.
        Opened += (sender, args) =>
        {
            _onActivatedAction.ForEach(action => action(_subscriptions));
        };

        Closed += (sender, args) =>
        {
            // The view model is deactivated before the scope is disposed, so its deactivation runs
            // while its scoped services are still undisposed.
            ViewModel?.Activator.Deactivate();
            _subscriptions.Dispose();
            _onActivatedAction.Clear();
            _dialogScope.Dispose();
            OnDestroy();
        };
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Accepts one call per dialog; a second call throws.
    /// </summary>
    protected void InitInstanceCounter<TDialog>(TDialog self) where TDialog : ReactiveContentDialog<TViewModel>
    {
        if (_instanceCounter != null)
        {
            throw new InvalidOperationException("This method may be called only once");
        }
        InstanceCounter<TDialog> instanceCounter = new();
        instanceCounter.TrackViewActivation(self);
        _instanceCounter = instanceCounter;
    }
    
    protected virtual T Get<T>() where T : class
    {
        return _dialogScope.ServiceProvider.GetRequiredService<T>();
    }

    protected void WhenActivated(Action<CompositeDisposable> onActivatedAction)
    {
        _onActivatedAction.Add(onActivatedAction);
    }
}

public class ReactiveRecordPromptDialog : ReactiveContentDialog<RecordPromptDialogVm>
{
    public ReactiveRecordPromptDialog(Func<IServiceScope, RecordPromptDialogVm>? createModelFunc = null) :
        base(createModelFunc)
    {
    }
}
