using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Controls;
using _talraNo.Data.FileManager;
using _talraNo.Data.Greeting;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Data.Xapi;
using _talraNo.Platform;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;
using static talraNo.Tests.Network.SignInTests;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Job 8 through GreetingVm (App: transient) over GreetingServiceImpl and its upload through the PBX's REST
/// API, signed in to stubs/pbx. The page's dialogs answer the view model's interactions as GreetingPage
/// does: the file picker, the delete confirmation, and PromptDialogFactory's dialogs (calling for a prompt,
/// recording one). Doubles: the local download store (IFileManager, IPathProvider), Explorer, the microphone.
/// </summary>
public class GreetingsTests
{
    [Fact]
    public async Task ListChooseUploadDeleteAndRecord()
    {
        using var pbx = new PbxStandIn();
        using var app = await PresenceHarness.SignIn(pbx);
        var (ui, keys, log, asserts, profile) = (app.UiSchedulers, PresenceHarness.Keys, app.Log, app.Asserts, app.Profile);
        var greetings = new GreetingServiceImpl(app.Manager, new GreetingUploadServiceImpl(new MyUserApiServiceImpl(
            new BaseXapiServiceImpl(new HttpClientCore(), app.Manager, app.Tokens, app.Scheduler))));
        var store = Substitute.For<IFileManager>();
        store.GetFileStatusStream(default).ReturnsForAnyArgs(Observable.Return(OperationResult<DownloadFileStatus>.Success(DownloadFileStatus.ReadyForDownloading)));
        store.Delete(default).ReturnsForAnyArgs(Observable.Return(OperationResult.Success()));
        var paths = Substitute.For<IPathProvider>();
        paths.GetGreetingsDownloadsPath(default, default, default).ReturnsForAnyArgs(c => OperationResult<string>.Success(c.ArgAt<string>(2)));
        var captured = new Subject<IAudioCapturerState>();
        var microphone = Substitute.For<IAudioCapturer>();
        microphone.CapturerStatus.Returns(captured);
        // The dialogs' Main runs each step at once, in order, as the UI thread does (the recorder's stop before the upload step).
        var dialogUi = app.UiSchedulers;
        dialogUi.Main.Returns(System.Reactive.Concurrency.Scheduler.Immediate);
        using var dialogs = new PromptDialogFactory(dialogUi, keys, log, asserts, microphone, greetings, app.Registry, app.Manager, null, new PromptWizardVm(ui, log, asserts));
        var vm = new GreetingVm(ui, Substitute.For<IExplorerService>(), store, app.Registry, greetings, app.FwProfiles, app.Manager, keys, paths, log, asserts);
        using var active = vm.Activator.Activate();
        var errors = new List<string>();
        using var reported = vm.ErrorMessageStream.Subscribe(errors.Add);
        var wav = Path.Combine(Path.GetTempPath(), $"hello-{Guid.NewGuid():N}.wav");
        File.WriteAllBytes(wav, new byte[64]);
        vm.FilePicker.RegisterHandler(ctx => ctx.SetOutput(wav));
        vm.ItemDeletionInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(true)));
        vm.ItemPromptCall.RegisterHandler(async ctx =>
        {
            var dialog = dialogs.CreateGreetingCallPromptDialogVm(ctx.Input);
            await dialog.CallForGreeting.Execute("new greeting");
            ctx.SetOutput(new InteractionResult(dialog.ErrorText == null));
        });
        Task<T> Server<T>(Func<string, IObservable<T>> read, Func<T, bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(100))
            .SelectMany(_ => read(profile)).FirstAsync(until).Timeout(Wait).ToTask();

        // The folder's files in each status's list, "no greeting" chosen; choosing one sets it on the PBX.
        var away = vm.AwaySelectorVm.DynamicSelector;
        var listed = await Observable.Interval(TimeSpan.FromMilliseconds(50)).Select(_ => away.ItemSource.ToArray())
            .FirstAsync(items => items.Length == 3 && away.SelectedItem?.File.IsDefault == true).Timeout(Wait);
        Assert.Equal([true, false, false], listed.Select(item => item.IsSelected));
        away.SelectedItem = listed.Single(item => item.File.FileName == "welcome.wav");
        await Server(greetings.GetCurrentGreetings, current => current[GreetingProfileType.Away].FileName == "welcome.wav");

        // Upload for a status: the picked file goes to the PBX and becomes that status's greeting.
        await vm.UploadFile.Execute(GreetingProfileType.Dnd).DefaultIfEmpty();
        await Server(greetings.GetCurrentGreetings, current => current[GreetingProfileType.Dnd].FileName == Path.GetFileName(wav));

        // Delete: confirmed, gone from the PBX and from the local store.
        await vm.Delete.Execute(listed.Single(item => item.File.FileName == "holiday.wav").File).DefaultIfEmpty();
        await Server(greetings.GetGreetingFiles, files => files.All(file => file.FileName != "holiday.wav"));
        store.ReceivedWithAnyArgs(1).Delete(default);

        // Record by phone: the PBX takes the request.
        Assert.True((await vm.CallForPrompt.Execute(GreetingProfileType.Available)).IsConfirmed);

        // Record locally under a valid name: the wizard records, stops, then uploads it as the status's greeting. (The
        // dialog itself is not activated: its activation plays the recording back through WinRT's StorageFile/MediaSource.)
        var record = dialogs.CreateGreetingDialogVm(GreetingProfileType.Available);
        record.FileValidationVm.FileName = "my greeting";
        Assert.True(record.FileValidationVm.IsFormValid);
        using var wizard = record.PromptWizardVm.Activator.Activate();
        var closed = record.CloseDialogStream.FirstAsync().Timeout(Wait).ToTask();
        await record.PromptWizardVm.NextStep.Execute(PromptRecordStep.FileName);
        captured.OnNext(new IAudioCapturerState.Recording());
        await record.PromptWizardVm.NextStep.Execute(PromptRecordStep.Record);
        captured.OnNext(new IAudioCapturerState.Stop(wav));
        await record.PromptWizardVm.NextStep.Execute(PromptRecordStep.Listen);
        Assert.True(await closed);
        await Server(greetings.GetCurrentGreetings, current => current[GreetingProfileType.Available].FileName == "my greeting.wav");
        Assert.Empty(errors);
        File.Delete(wav);
    }
}
