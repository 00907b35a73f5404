using System.Reactive.Linq;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Recordings;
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
/// RecordingsPageVm and RecordingItem wait on other versions' types; the local copy's removal is asked of the
/// file manager (its WinRT storage does not run here).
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

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
