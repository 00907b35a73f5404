/*
 * Builds App's container with substitutes for auto-start and the language selector, then wraps
 * every registered IStartupActions in Recorded. It runs ActivationService's private
 * StartSetupServicesAsync through reflection over that wrapped list. Recorded logs each action's
 * concrete type name and then delegates. The list ran therefore shows both the order the container
 * gave and that each action was executed. The two substitute checks then show that the actions
 * really did their work.
 */
using System.Reactive.Linq;
using System.Reflection;
using _talraNo.Activation;
using _talraNo.Data.Settings;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.AppStart;

/// <summary>
/// Job 2: ActivationService runs the IStartupActions App registers, in their order, each reached.
/// </summary>
public sealed class StartupActionsTests
{
    [Fact]
    public async Task StartupActionsRunInRegistrationOrderAndEachIsReached()
    {
        // Windows-only parts under the actions: StartupTask (auto-start) and ApplicationLanguages.
        var autoStart = Substitute.For<IAutoStartupService>();
        // Returning true lets the auto-start action change the status, which the SetStatusAsync
        // check below relies on.
        autoStart.CanChangeStatusStream.Returns(Observable.Return(true));
        var language = Substitute.For<ILanguageSelector>();
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(autoStart).AddSingleton(language));

        var ran = new List<string>();
        var actions = provider.GetServices<IStartupActions>().Select(a => new Recorded(a, ran)).ToList();
        // The method is private, so it is looked up by name. If it were renamed, GetMethod would
        // give null and Invoke would throw NullReferenceException.
        var start = typeof(ActivationService).GetMethod("StartSetupServicesAsync", BindingFlags.NonPublic | BindingFlags.Instance)!;
        // The service gets the recorded wrappers, not the container's own instances. Awaiting the
        // returned Task surfaces any exception an action throws.
        await (Task)start.Invoke(new ActivationService(actions), null)!;

        Assert.Equal(new[] { "InitFonts", "ActivateAutoStart", "ActivateServices", "ExternalApplicationRunnerImpl",
                             "HotKeyManagerImpl", "ProfileChangeHandler", "TapiManagerImpl", "RingtoneManagerImpl",
                             "LaunchArgumentsHandler" }, ran);
        await autoStart.Received(1).SetStatusAsync(true);   // first start: auto-start turned on
        await language.Received(1).InitializeAsync();       // ActivateServices reached the language
    }

    sealed class Recorded(IStartupActions inner, List<string> ran) : IStartupActions
    {
        public Task<bool> CanExecuteAsync() => inner.CanExecuteAsync();

        public Task ExecuteAsync()
        {
            // The name is added before the inner action runs. An action that throws therefore
            // still appears in ran, and the sequence shows where the run stopped.
            ran.Add(inner.GetType().Name);
            return inner.ExecuteAsync();
        }
    }
}
