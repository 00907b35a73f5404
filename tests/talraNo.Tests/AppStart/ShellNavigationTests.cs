using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using _talraNo.Data.Shell;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.AppStart;

/// <summary>
/// Job 3: each menu entry of the shell hands PageService a key it configures, and the manager panel
/// button asks WindowFamilyManager for the window under the key its lookup compares. The XAML pages
/// and windows build only on Windows, so ShellPage.xaml's menu and PageService.Windows.cs are read as text.
/// </summary>
public sealed class ShellNavigationTests
{
    static string Src([CallerFilePath] string self = "") =>
        Path.GetFullPath(Path.Combine(Path.GetDirectoryName(self)!, "../../../003_talraNo/src")) + "/";

    [Fact]
    public async Task EachMenuEntryNavigatesToAConfiguredPageAndTheManagerPanelOpens()
    {
        var windows = Substitute.For<IWindowFamilyManager>();
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(windows));
        var shell = provider.GetRequiredService<ShellVM>();

        var entries = Regex.Matches(File.ReadAllText(Src() + "Data/Shell/UI/ShellPage.xaml"),
                @"NavigationHelper\.NavigateTo=""\{x:Bind ViewModel\.(\w+)\}""")
            .Select(m => (string)typeof(ShellVM).GetField(m.Groups[1].Value)!.GetValue(shell)!).ToList();
        Assert.Equal(8, entries.Count);
        // The keys NavigationServiceExt hands on for the pages the menu's pages open.
        var keys = entries.Concat(typeof(NavigationServiceExt).GetProperties(BindingFlags.NonPublic | BindingFlags.Static)
            .Where(p => p.Name.EndsWith("PageKey")).Select(p => (string)p.GetValue(null)!));
        var pages = File.ReadAllText(Src() + "Data/Shell/PageService.Windows.cs");
        foreach (var key in keys)
        {
            var dot = key.LastIndexOf('.');
            Assert.True(pages.Contains($"using {key[..dot]};") && pages.Contains($"Configure<{key[(dot + 1)..]}>();"),
                $"PageService does not configure {key}");
        }

        shell.OpenWindow.Execute(shell.ManagerPanel);
        await windows.Received(1).GetOrCreateWindowAsync(shell.ManagerPanel);
        // WindowFamilyManager opens ManagerPanel when the key is typeof(ManagerPanel).FullName.
        Assert.Contains($"x:Class=\"{shell.ManagerPanel}\"", File.ReadAllText(Src() + "Data/Panel/UI/ManagerPanel.xaml"));
    }
}
