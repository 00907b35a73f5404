using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Recordings;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Util.Wrappers;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Calls;
using talraNo.Tests.Chats;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 5 (list, play, transcription, delete) through IRecordingService as App's container makes it, signed in on the login page
/// to the PBX stand-in (CallsHarness) with its recordings (stubs/pbx/Recordings.cs).
/// The local copy's removal is asked of the file manager (its WinRT storage does not run here). PageVmListsTheRecordingsAndOneDownloads
/// loads the list and downloads a recording's file from the stand-in through RecordingsPageVm as App's container makes it.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class RecordingsTests
{
    [Fact]
    public async Task ListPlayTranscriptionAndDelete()
    {
        var files = Substitute.For<IFileManager>();
        files.Delete(Arg.Any<DownloadRequest>()).Returns(Observable.Return(OperationResult.Success()));
        var paths = Substitute.For<IPathProvider>();
        using var app = await CallsHarness.Ready(s => s.AddSingleton(files).AddSingleton(paths));
        paths.GetRecordingDownloadsPath(app.Extension, "pbx", 2).Returns(OperationResult<string>.Success($"/rec/{app.Extension}-2.wav"));
        var profile = app.Profile.Guid;
        var recordings = app.Get<IRecordingService>();
        async Task<RecordingRecord[]> List() =>
            (await recordings.GetPage(profile, RecordingType.All, null, 0, 10).Timeout(SignInTests.Wait)).Value.Records.ToArray();

        var list = await List();
        Assert.Equal([2, 1], list.Select(r => r.Id));
        Assert.Equal(("202", "Customer 2", 90.0), (list[0].Participants[0].Dn, list[0].Participants[0].DnName, (list[0].EndDate - list[0].StartDate).TotalSeconds));
        Assert.True((await recordings.RequestPlayback(profile, 2).Timeout(SignInTests.Wait)).IsSuccess());
        Assert.Equal("Please call me back about the offer.", (await recordings.GetTranscription(profile, 2).Timeout(SignInTests.Wait)).Value);

        Assert.True((await recordings.Delete(new RecordingProfileInfo(profile, "pbx", app.Extension), 2).Timeout(SignInTests.Wait)).IsSuccess());
        files.Received().Delete(Arg.Is<DownloadRequest>(d => d.Filename == $"{app.Extension}-2.wav"));
        Assert.Equal([1], (await List()).Select(r => r.Id));
    }

    [Fact]
    public async Task PageVmListsTheRecordingsAndOneDownloads()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var paths = Substitute.For<IPathProvider>();
        paths.GetRecordingDownloadsPath(default, default, default).ReturnsForAnyArgs(c => OperationResult<string>.Success(Path.Combine(dir, $"{c.ArgAt<int>(2)}.wav")));
        // The download manager keeps its files in WinRT storage: the chat tests' SessionDownloads fetches them at once,
        // over App's session manager.
        using var app = await CallsHarness.Ready(s => s.AddSingleton(paths)
            .AddSingleton<IDownloadManager>(sp => new ChatScreensTests.SessionDownloads(sp.GetRequiredService<IMyPhoneManager>(), sp.GetRequiredService<IMyPhoneHttpClient>())));
        var vm = app.Get<RecordingsPageVm>();
        using var active = vm.Activator.Activate();
        RecordingItem[] Items() => vm.Items.ToArray();
        await Until(() => Items().Length == 2);
        Assert.Equal([2, 1], Items().Select(r => r.Id));

        // The 90 s recording's file: a WAV header and 8000 samples a second.
        vm.Download.Execute(Items()[0]);
        await Until(() => Items()[0].File.IsDownloaded && new FileInfo(Path.Combine(dir, "2.wav")).Length == 44 + 90 * 8000);
    }

    private static Task Until(Func<bool> check) =>
        Observable.Interval(TimeSpan.FromMilliseconds(50)).FirstAsync(_ => check()).Timeout(SignInTests.Wait).ToTask();
}
