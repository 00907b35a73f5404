/*
 * Makes two InstanceCounter<Tracked> objects and disposes one of them. It then activates
 * DebugPageVm from App's container and polls its Items until a Tracked row appears. That row must
 * read 2 created, 1 disposed and 1 alive.
 */
using System.Reactive.Linq;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Util.DebugTools.UI;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.AppStart;
using Xunit;

namespace talraNo.Tests.Colleagues;

/// <summary>Job 10: the debug window lists the live instance counters (DebugPageVm as App's container makes it).</summary>
public class DebugToolsTests
{
    private sealed class Tracked : IDisposable
    {
        public void Dispose() { }
    }

    [Fact]
    public async Task DebugPage_ListsCreatedDisposedAndAliveInstances()
    {
        // Tracked is private to this test, so no other code counts under its name and the figures
        // stay exact.
        using var kept = new InstanceCounter<Tracked>();
        new InstanceCounter<Tracked>().Dispose();
        using var app = AppContainerTests.BuildFromApp();
        var vm = app.GetRequiredService<DebugPageVm>();

        using (vm.Activator.Activate())
        {
            // Polled every 50 ms because the page fills its list on its own; after 10 s, Timeout
            // fails the test.
            var row = await Observable.Interval(TimeSpan.FromMilliseconds(50))
                .Select(_ => vm.Items.FirstOrDefault(item => item.Tag == nameof(Tracked)))
                .FirstAsync(item => item != null).Timeout(TimeSpan.FromSeconds(10));
            Assert.Equal((2, 1, 1), (row.Created, row.Disposed, row.Alive));
        }
    }
}
