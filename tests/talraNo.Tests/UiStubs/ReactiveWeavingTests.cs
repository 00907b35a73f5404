/*
 * Checks that change notifications from a view model reach WhenAnyValue both for a settable
 * property and for one computed from it after activation.
 */
using _talraNo.Data.CallForwarding.UI;
using ReactiveUI;
using Xunit;

namespace talraNo.Tests.UiStubs;

public class ReactiveWeavingTests
{
    // Input is [Reactive]; IsValid is an [ObservableAsProperty] filled by ToPropertyEx on activation.
    [Fact]
    public void ReactivePropertyChangeAndObservableAsPropertyValueReachWhenAnyValue()
    {
        var vm = new CallForwardingIntervalSettingsVm();
        using var activation = vm.Activator.Activate();
        var inputs = new List<string>();
        var valid = new List<bool>();
        using var inputSubscription = vm.WhenAnyValue(x => x.Input).Subscribe(inputs.Add);
        using var validSubscription = vm.WhenAnyValue(x => x.IsValid).Subscribe(valid.Add);

        vm.Input = "30";
        vm.Input = "601";

        Assert.Equal(["", "30", "601"], inputs);
        // Each list starts with the value current at subscription; "30" is reported valid and
        // "601" invalid.
        Assert.Equal([false, true, false], valid);
        Assert.False(vm.IsValid);
    }
}
