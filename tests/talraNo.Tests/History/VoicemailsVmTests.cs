using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Data.Voicemail;
using _talraNo.Data.Voicemail.UI;
using _talraNo.Platform;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 4 through VoicemailsVM over a signed-in session: its list (VoicemailListSource over
/// VoicemailRepositoryImpl) loads the PBX stand-in's voicemail box (stubs/pbx/Voicemail.cs),
/// ToggleIsHeardStatus flips an item's IsNew, Download writes the file into the voicemail folder
/// (VoicemailFileManagerImpl, PathProviderImpl) and OpenDownloadedFile opens that folder. Doubles only
/// for the Windows folder and explorer APIs (ISpecialFolderService, IExplorerService).
/// </summary>
public sealed class VoicemailsVmTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private readonly EventLoopScheduler _main = new();
    private readonly string _downloads = Directory.CreateTempSubdirectory().FullName;
    private PresenceHarness _app;

    [Fact]
    public async Task ListLoads_ToggleHeardFlipsIsNew_DownloadWritesTheFileAndOpensItsFolder()
    {
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(_main);
        _app = await PresenceHarness.SignIn(_pbx);
        // No phonebook here: every caller resolves to no contact.
        var resolver = Substitute.For<IContactResolver>();
        resolver.ResolveNumbers(default, default).ReturnsForAnyArgs(Observable.Return<IReadOnlyDictionary<string, Contact>>(new Dictionary<string, Contact>()));
        resolver.ResolveNumber(default, default).ReturnsForAnyArgs(Observable.Return<Contact>(null));
        var service = new VoicemailServiceImpl(_app.Manager, PresenceHarness.Keys, resolver, schedulers);
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(_talraNo.Platform.Enums.SpecialFolderType.Downloads).Returns(OperationResult<string>.Success(_downloads));
        var paths = (IPathProvider)Activator.CreateInstance(typeof(IPathProvider).Assembly.GetType("_talraNo.Data.Network.Downloads.PathProviderImpl")!,
            null, folders)!;
        using var files = new VoicemailFileManagerImpl(_app.Manager, _app.Registry, paths, schedulers, new MonitorFileSystemManagerImpl(schedulers));
        var explorer = Substitute.For<IExplorerService>();
        explorer.OpenFolderAndSelectFile(default, default).ReturnsForAnyArgs(OperationResult.Success());
        var names = Substitute.For<INameFormatService>();
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        var source = new VoicemailListSource(schedulers, _app.Registry, _app.Manager, service, _app.Log,
            Substitute.For<IUserPictureService>(), names, PresenceHarness.Keys, files,
            new VoicemailRepositoryImpl(_app.Registry, service, schedulers, _app.Log), _app.Extensions,
            resolver, new CommunicationMenuFactory(PresenceHarness.Keys, _app.Registry, null),
            _app.Asserts);
        var vm = new VoicemailsVM(schedulers, _app.Registry, Substitute.For<INavigationService>(), source,
            files, explorer, Substitute.For<IClipboard>(),
            _app.Log, _app.Asserts, null);
        using var active = vm.Activator.Activate();

        // The list is bound on the main scheduler, so it is read there too.
        Task<VoicemailListItem[]> Items() => Observable.Start(() => vm.Items.ToArray(), _main).ToTask();
        async Task<VoicemailListItem[]> Until(Func<VoicemailListItem[], bool> done)
        {
            for (var end = DateTime.UtcNow + SignInTests.Wait; DateTime.UtcNow < end; await Task.Delay(50))
                if (await Items() is var items && done(items)) return items;
            throw new TimeoutException();
        }

        var loaded = await Until(items => items.Length == 3);
        Assert.Equal(3, loaded.Count(i => i.IsNew));
        var first = loaded[0];

        await ((ReactiveCommand<VoicemailToggleParameters, Unit>)vm.ToggleIsHeardStatus)
            .Execute(new VoicemailToggleParameters(first.Id, first.IsNew)).Timeout(SignInTests.Wait);
        await Until(items => items.Single(i => i.Id == first.Id).IsNew == false);

        // The page's menu item hands the item through VoicemailItemToFileRequestConverter.
        await ((ReactiveCommand<VoicemailDownloadRequest, Unit>)vm.Download).Execute(first.ToDownloadRequest()).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await Until(items => items.Single(i => i.Id == first.Id).FileStatus == DownloadFileStatus.Downloaded);
        await ((ReactiveCommand<VoicemailListItem, Unit>)vm.OpenDownloadedFile).Execute(first).Timeout(SignInTests.Wait);
        var folder = (string)explorer.ReceivedCalls().Single().GetArguments()[0];
        explorer.Received().OpenFolderAndSelectFile(folder, first.FileName);
        Assert.StartsWith(_downloads, folder);
        Assert.Equal("Voicemails", Path.GetFileName(folder));
        // A WAV of the voicemail's length: header and one byte a sample at 8 kHz.
        Assert.Equal(44 + 10 * first.Id * 8000, new FileInfo(Path.Combine(folder, first.FileName)).Length);
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
        _main.Dispose();
        Directory.Delete(_downloads, true);
    }
}
