/*
 * A view model that keeps the interval as text and converts it to an integer Value. While
 * activated, it recomputes IsValid each time Input changes.
 */
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.CallForwarding.UI;

public sealed class CallForwardingIntervalSettingsVm : ReactiveObject, IActivatableViewModel
{
    [Reactive]
    public string Input { get; set; }

    [ObservableAsProperty]
    public bool IsValid { get; }

    /// <summary>
    /// int.Parse is used without checking, so text that is too large for an int, such as
    /// "99999999999", throws here. Empty text gives 0.
    /// </summary>
    public int Value => Input.IsNullOrEmpty() ? 0 : int.Parse(Input);

    public ViewModelActivator Activator { get; }

    public CallForwardingIntervalSettingsVm()
    {
        Input     = string.Empty;
        Activator = new ViewModelActivator();
            
        // IsValid is only updated while the view model is active, and the subscription is disposed
        // on deactivation.
        this.WhenActivated(ReflectInputChanges);
    }

    private void ReflectInputChanges(CompositeDisposable subscriptions) =>
        this.WhenValueChanged(vm => vm.Input)
            .Select(IsValueValid)
            .ToPropertyEx(this, vm => vm.IsValid)
            .DisposeWith(subscriptions);

    private static bool IsValueValid(string input)
    {
        if (input.IsNullOrEmpty())
            return false;
            
        const int MinMinutes     = 1;
        // The valid range is 1 to 600 minutes, which is ten hours.
        const int MaxMinutes     = 10 * 60;
        // TryParse fails on overflow, so oversized input counts as invalid instead of throwing.
        if (!int.TryParse(input, out var parsedValue))
            return false;
        var       isValueInRange = parsedValue >= MinMinutes && parsedValue <= MaxMinutes;

        return isValueInRange;
    }
}
