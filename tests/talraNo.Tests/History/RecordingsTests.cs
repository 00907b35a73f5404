using System.Reactive.Linq;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Recordings;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using System.Reactive.Concurrency;
using _talraNo.Data.Util.Wrappers;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 5 (list, play, transcription, delete) through RecordingServiceImpl, as App.xaml.cs registers it for
/// IRecordingService, over a signed-in session with the PBX stand-in's recordings (stubs/pbx/Recordings.cs).
/// The local copy's removal is asked of the file manager (its WinRT storage does not run here). PageVmListsTheRecordings
/// loads the list through RecordingsPageVm, as App.xaml.cs registers it.
/// </summary>
public sealed class RecordingsTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private PresenceHarness _app;

    [Fact]
    public async Task ListPlayTranscriptionAndDelete()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var files = Substitute.For<IFileManager>();
        files.Delete(Arg.Any<DownloadRequest>()).Returns(Observable.Return(OperationResult.Success()));
        var paths = Substitute.For<IPathProvider>();
        paths.GetRecordingDownloadsPath("1000", "pbx", 2).Returns(OperationResult<string>.Success("/rec/1000-2.wav"));
        IRecordingService recordings = new RecordingServiceImpl(_app.Manager, null, files, paths);
        async Task<RecordingRecord[]> List() =>
            (await recordings.GetPage(_app.Profile, RecordingType.All, null, 0, 10).Timeout(SignInTests.Wait)).Value.Records.ToArray();

        var list = await List();
        Assert.Equal([2, 1], list.Select(r => r.Id));
        Assert.Equal(("202", "Customer 2", 90.0), (list[0].Participants[0].Dn, list[0].Participants[0].DnName, (list[0].EndDate - list[0].StartDate).TotalSeconds));
        Assert.True((await recordings.RequestPlayback(_app.Profile, 2).Timeout(SignInTests.Wait)).IsSuccess());
        Assert.Equal("Please call me back about the offer.", (await recordings.GetTranscription(_app.Profile, 2).Timeout(SignInTests.Wait)).Value);

        Assert.True((await recordings.Delete(new RecordingProfileInfo(_app.Profile, "pbx", "1000"), 2).Timeout(SignInTests.Wait)).IsSuccess());
        files.Received().Delete(Arg.Is<DownloadRequest>(d => d.Filename == "1000-2.wav"));
        Assert.Equal([1], (await List()).Select(r => r.Id));
    }

    [Fact]
    public async Task PageVmListsTheRecordings()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var scheduler = Substitute.For<ISchedulerProvider>();
        scheduler.Main.Returns(Scheduler.Default);
        scheduler.Single.Returns(Scheduler.Default);
        var contacts = Substitute.For<IContactService>();
        contacts.CanModifyCompanyPhonebookStream(_app.Profile).Returns(Observable.Return(false));
        var names = Substitute.For<INameFormatService>();
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        var files = Substitute.For<IFileManager>();
        var paths = Substitute.For<IPathProvider>();
        paths.GetRecordingDownloadsPath(Arg.Any<string>(), Arg.Any<string>(), Arg.Any<int>()).Returns(c => OperationResult<string>.Success($"/rec/{c.ArgAt<int>(2)}.wav"));
        var vm = new RecordingsPageVm(new RecordingServiceImpl(_app.Manager, null, files, paths), Substitute.For<ICreateChatService>(), contacts,
            Substitute.For<IExplorerService>(), PresenceHarness.Keys, _app.Registry, _app.Manager, Substitute.For<INavigationService>(), scheduler,
            files, names, Substitute.For<IUserPictureService>(), new CommunicationMenuFactory(PresenceHarness.Keys, _app.Registry, null),
            new RecordingsSelectorVm(_app.Registry, PresenceHarness.Keys), _app.Extensions, paths, Substitute.For<IClipboard>(), null,
            _app.Log, Substitute.For<IAsserts>());

        vm.Activator.Activate();
        for (var i = 0; i < 100 && vm.Items.Count < 2; i++) await Task.Delay(100);
        Assert.Equal([2, 1], vm.Items.Select(r => r.Id));
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
