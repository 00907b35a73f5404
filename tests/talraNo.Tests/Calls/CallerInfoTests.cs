using System.Reactive.Concurrency;
using System.Reactive.Linq;
using _talraNo.Data.Conferences;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Contacts;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Calls;

/// <summary>
/// Calls job 6: CallInfoServiceImpl, as App.xaml.cs registers it, resolves a call's number to the
/// contact in the PBX stand-in's phone book through ContactResolverImpl on a signed-in session.
/// </summary>
public sealed class CallerInfoTests : IAsyncLifetime
{
    private readonly PbxStandIn _pbx = new();
    private PresenceHarness _app;

    public async Task InitializeAsync() => _app = await PresenceHarness.SignIn(_pbx);

    public Task DisposeAsync()
    {
        _app?.Dispose();
        _pbx.Dispose();
        return Task.CompletedTask;
    }

    [Fact]
    public async Task ACallersNumberIsResolvedToTheContactsName()
    {
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(Scheduler.Default);
        var sanitizer = new NumberSanitizerImpl(new SettingsServiceImpl(new MemoryStorage()), new NumberSanitizerTests.Constants());
        using var provider = new ServiceCollection()
            .AddSingleton(PresenceHarness.Keys)
            .AddSingleton(_app.Manager)
            .AddSingleton<IProfileRegistry>(_app.Registry)
            .AddSingleton<_talraNo.Data.Util.ILoggerFactory>(_app.Log)
            .AddSingleton(_app.Asserts)
            .AddSingleton(schedulers)
            .AddSingleton<INumberSanitizer>(sanitizer)
            .AddSingleton(Substitute.For<IAvatarsRepository>())
            .AddSingleton(Substitute.For<IConferenceService>())
            .AddSingleton(Substitute.For<ILocalConnectionService>())
            .AddSingleton(Substitute.For<IPhoneDeviceSelector>())
            .AddSingleton<IContactService>(new ContactServiceImpl(_app.Manager, null, PresenceHarness.Keys, sanitizer))
            .AddSingleton<ICallInfoRefresher, CallInfoRefresherImpl>()
            .AddSingleton<IContactResolver, ContactResolverImpl>()
            .AddSingleton(typeof(ICallInfoService), typeof(ICallInfoService).Assembly.GetType("_talraNo.Telephony.CallInfoServiceImpl")!)
            .BuildServiceProvider();
        var contact = Contact.CreateNewContact(_app.Profile, "+4930111", "Ana", null) with { LastName = "Ruiz" };
        await provider.GetRequiredService<IContactService>().CreateOrEditContact(new CreateContactParameters(_app.Profile, contact, null)).Timeout(SignInTests.Wait);

        var info = await provider.GetRequiredService<ICallInfoService>()
            .CreateCallInfoStream(_app.Profile, "1", Observable.Return<LocConnection>(null),
                Observable.Return(new CoreCallInfo(Direction.Incoming, "+4930111", "", null)), Serilog.Log.Logger)
            .FirstAsync(i => i.ContactResolved).Timeout(SignInTests.Wait);

        Assert.Equal(Direction.Incoming, info.Direction);
        Assert.Equal("Ana Ruiz", info.DisplayName);
        Assert.True(info.HasContact);
    }
}
