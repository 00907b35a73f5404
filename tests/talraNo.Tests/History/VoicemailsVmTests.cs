using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.FileManager;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Data.Voicemail;
using _talraNo.Data.Voicemail.UI;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 4 through VoicemailsVM as App's container makes it, signed in on the login page to the PBX stand-in
/// (CallsHarness): its list (VoicemailListSource over VoicemailRepositoryImpl) loads the stand-in's voicemail box
/// (stubs/pbx/Voicemail.cs), ToggleIsHeardStatus flips an item's IsNew, Download writes the file into the voicemail
/// folder (VoicemailFileManagerImpl, PathProviderImpl) and OpenDownloadedFile opens that folder. Doubles: the Windows
/// known folders (ISpecialFolderService, pointed at a temporary folder), the explorer (IExplorerService, which the test
/// reads), the clipboard, and navigation (CallsHarness's); the main scheduler is one thread of the test's, as the dispatcher.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class VoicemailsVmTests : IDisposable
{
    private readonly string _downloads = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public async Task ListLoads_ToggleHeardFlipsIsNew_DownloadWritesTheFileAndOpensItsFolder()
    {
        var main = new EventLoopScheduler(); // the UI thread, as the dispatcher: the list is read where it is bound (left running: the app's timers may still post to it after the test)
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(_talraNo.Platform.Enums.SpecialFolderType.Downloads).Returns(OperationResult<string>.Success(_downloads));
        var explorer = Substitute.For<IExplorerService>();
        explorer.OpenFolderAndSelectFile(default, default).ReturnsForAnyArgs(OperationResult.Success());
        using var app = await CallsHarness.Ready(s => s.AddSingleton(folders).AddSingleton(explorer).AddSingleton(Substitute.For<IClipboard>()));
        var provider = app.App;
        provider.GetRequiredService<ISchedulerProvider>().Main.Returns(main);
        var vm = provider.GetRequiredService<VoicemailsVM>();
        using var active = vm.Activator.Activate();

        // The list is bound on the main scheduler, so it is read there too.
        Task<VoicemailListItem[]> Items() => Observable.Start(() => vm.Items.ToArray(), main).ToTask();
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

    [Fact]
    public async Task VoicemailFolderIsThatOfTheProfileAskedForNotTheActiveOne()
    {
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(_talraNo.Platform.Enums.SpecialFolderType.Downloads).Returns(OperationResult<string>.Success(_downloads));
        using var app = AppContainerTests.BuildFromApp(s => s.AddSingleton(folders));
        var registry = app.GetRequiredService<IProfileRegistry>();
        string Xml(string number) => $"<tconfig><EXTGUID>{number}</EXTGUID><Extension>{number}</Extension><PBXLocalAddr>pbx{number}.example</PBXLocalAddr>" +
            "<MyPhoneServerLocalSSLAddr>https://localhost/</MyPhoneServerLocalSSLAddr></tconfig>";
        registry.AddProfile(Xml("100"), activateProfile: true);
        registry.AddProfile(Xml("200"), activateProfile: false);
        await registry.GetProfilesStream().FirstAsync(p => p.Count == 2).Timeout(SignInTests.Wait);

        var folder = await app.GetRequiredService<IVoicemailFileManager>().GetPublicStorageFolderPath("200").Timeout(SignInTests.Wait);
        Assert.Equal("200-pbx200.example", Path.GetFileName(Path.GetDirectoryName(folder.Value)));
    }

    public void Dispose() => Directory.Delete(_downloads, true);
}
