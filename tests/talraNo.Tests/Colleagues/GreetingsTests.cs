using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Controls;
using _talraNo.Data.Greeting;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Network.SignInTests;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Job 8 through GreetingVm as App's container makes it (signed in on App's login page to stubs/pbx: CallsHarness): its
/// GreetingServiceImpl, the upload through the PBX's REST API, and the local greetings folder (FileManagerImpl,
/// PathProviderImpl) are App's. The page's dialogs answer the view model's interactions as GreetingPage does: the file
/// picker, the delete confirmation, and the dialogs of the IPromptDialogFactory App's container gives each dialog's scope
/// (calling for a prompt, recording one). Doubles: Windows only — the Downloads folder (shell32), Explorer, the
/// microphone (WinRT audio capture); Main is one UI thread of the test's.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class GreetingsTests : IDisposable
{
    private readonly string _downloads = Directory.CreateTempSubdirectory().FullName;

    // Once the page and the app are gone: a folder deleted under a live FileSystemWatcher keeps the watcher's inotify
    // instance after its disposal (Linux), and the user's few instances are shared by every test host.
    public void Dispose() => Directory.Delete(_downloads, true);

    [Fact]
    public async Task ListChooseUploadDeleteAndRecord()
    {
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(default).ReturnsForAnyArgs(OperationResult<string>.Success(_downloads));
        var captured = new Subject<IAudioCapturerState>();
        var microphone = Substitute.For<IAudioCapturer>();
        microphone.CapturerStatus.Returns(captured);
        using var app = await CallsHarness.Ready(s => s.AddSingleton(folders).AddSingleton(Substitute.For<IExplorerService>()).AddSingleton(microphone));
        var provider = app.App;
        var main = new EventLoopScheduler(); // one UI thread, as the dispatcher: each step runs in order there (left running: the app's timers may still post to it after the test)
        provider.GetRequiredService<ISchedulerProvider>().Main.Returns(main);
        // A step on the UI thread, after what it has queued; the test goes on off that thread, as the user's next click does.
        Task OnMain(Action step) => Observable.Start(step, main).ToTask(Scheduler.Default);
        var greetings = provider.GetRequiredService<IGreetingService>();
        // A local copy of holiday.wav, as a download leaves it in the greetings folder.
        var localHoliday = provider.GetRequiredService<IPathProvider>().GetGreetingsDownloadsPath(app.Extension, app.Pbx.BaseUrl.Host, "holiday.wav").Value;
        Directory.CreateDirectory(Path.GetDirectoryName(localHoliday)!);
        File.WriteAllBytes(localHoliday, new byte[64]);

        var vm = provider.GetRequiredService<GreetingVm>();
        using var active = vm.Activator.Activate();
        var errors = new List<string>();
        using var reported = vm.ErrorMessageStream.Subscribe(errors.Add);
        var wav = Path.Combine(Path.GetTempPath(), $"hello-{Guid.NewGuid():N}.wav");
        File.WriteAllBytes(wav, new byte[64]);
        vm.FilePicker.RegisterHandler(ctx => ctx.SetOutput(wav));
        vm.ItemDeletionInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(true)));
        vm.ItemPromptCall.RegisterHandler(async ctx =>
        {
            // CallPromptDialog: its own scope, its view model from that scope's factory, activated while shown.
            using var scope = provider.CreateScope();
            var dialog = scope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateGreetingCallPromptDialogVm(ctx.Input);
            using var shown = dialog.Activator.Activate();
            await dialog.CallForGreeting.Execute("new greeting");
            ctx.SetOutput(new InteractionResult(dialog.ErrorText == null));
        });
        Task<T> Server<T>(Func<string, IObservable<T>> read, Func<T, bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(100))
            .SelectMany(_ => read(app.Profile.Guid)).FirstAsync(until).Timeout(Wait).ToTask();

        // The folder's files in each status's list, "no greeting" chosen; choosing one sets it on the PBX.
        var away = vm.AwaySelectorVm.DynamicSelector;
        var listed = await Observable.Interval(TimeSpan.FromMilliseconds(50), main).Select(_ => away.ItemSource.ToArray())
            .FirstAsync(items => items.Length == 3 && away.SelectedItem?.File.IsDefault == true).Timeout(Wait).ToTask(Scheduler.Default);
        Assert.Equal([true, false, false], listed.Select(item => item.IsSelected));
        await OnMain(() => away.SelectedItem = listed.Single(item => item.File.FileName == "welcome.wav"));
        await Server(greetings.GetCurrentGreetings, current => current[GreetingProfileType.Away].FileName == "welcome.wav");

        // Upload for a status: the picked file goes to the PBX and becomes that status's greeting.
        await vm.UploadFile.Execute(GreetingProfileType.Dnd).DefaultIfEmpty();
        await Server(greetings.GetCurrentGreetings, current => current[GreetingProfileType.Dnd].FileName == Path.GetFileName(wav));

        // Delete: confirmed, gone from the PBX and from the local greetings folder.
        await vm.Delete.Execute(listed.Single(item => item.File.FileName == "holiday.wav").File).DefaultIfEmpty();
        await Server(greetings.GetGreetingFiles, files => files.All(file => file.FileName != "holiday.wav"));
        Assert.False(File.Exists(localHoliday));

        // Record by phone: the PBX takes the request.
        Assert.True((await vm.CallForPrompt.Execute(GreetingProfileType.Available)).IsConfirmed);

        // Record locally under a valid name: the wizard records, stops, then uploads it as the status's greeting. (The
        // dialog itself is not activated: its activation plays the recording back through WinRT's StorageFile/MediaSource.)
        using var recordScope = provider.CreateScope();
        var record = recordScope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateGreetingDialogVm(GreetingProfileType.Available);
        record.FileValidationVm.FileName = "my greeting";
        Assert.True(record.FileValidationVm.IsFormValid);
        using var wizard = record.PromptWizardVm.Activator.Activate();
        var closed = record.CloseDialogStream.FirstAsync().Timeout(Wait).ToTask();
        // The microphone's state reaches the UI thread before the user's next click.
        async Task Captured(IAudioCapturerState state)
        {
            captured.OnNext(state);
            await OnMain(() => { });
        }
        await record.PromptWizardVm.NextStep.Execute(PromptRecordStep.FileName);
        await Captured(new IAudioCapturerState.Recording());
        await record.PromptWizardVm.NextStep.Execute(PromptRecordStep.Record);
        await Captured(new IAudioCapturerState.Stop(wav));
        await record.PromptWizardVm.NextStep.Execute(PromptRecordStep.Listen);
        Assert.True(await closed);
        await Server(greetings.GetCurrentGreetings, current => current[GreetingProfileType.Available].FileName == "my greeting.wav");
        Assert.Empty(errors);
        File.Delete(wav);
    }

    [Fact]
    public async Task ListsFill_WhenTheScreenIsShownAgain()
    {
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(default).ReturnsForAnyArgs(OperationResult<string>.Success(_downloads));
        using var app = await CallsHarness.Ready(s => s.AddSingleton(folders).AddSingleton(Substitute.For<IExplorerService>()));
        var main = new EventLoopScheduler();
        app.App.GetRequiredService<ISchedulerProvider>().Main.Returns(main);
        var vm = app.App.GetRequiredService<GreetingVm>();

        // Shown and left before its lists came, then shown again: the lists still fill.
        vm.Activator.Activate().Dispose();
        using var shownAgain = vm.Activator.Activate();
        var away = vm.AwaySelectorVm.DynamicSelector;
        await Observable.Interval(TimeSpan.FromMilliseconds(50), main).Select(_ => away.ItemSource.Count)
            .FirstAsync(count => count == 3).Timeout(Wait).ToTask(Scheduler.Default);
    }
}
