using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Constants;
using _talraNo.Convertors;
using _talraNo.Data.SessionDataServices;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Platform;

namespace _talraNo.Controls;

public class QrCodeDialogVm : BaseReactiveActivatableVm
{
    [ObservableAsProperty]
    public string? ErrorText { get; }

    [ObservableAsProperty]
    public QrCodeData? QrSource { get; }

    public ReactiveCommand<Unit, Unit> Refresh { get; }

    public ICommand Link { get; }

    private readonly string _qrCodeUri;
    private readonly QrCodeData _qrCodeData;

    public string Install3CXMobileAppsText { get; }

    public QrCodeDialogVm(
        IAppLauncher appLauncher,
        IQrCodeService qrCodeService,
        SettingsDataService settingsDataService,
        string guid,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts) : base(schedulerProvider, loggerFactory.Get<QrCodeDialogVm>(), asserts)
    {
        TranslatorConvertor t = TranslatorConvertor.Instance;

        Install3CXMobileAppsText = t.Convert(nameof(Translations.Install3CXMobileApps), null, null, null) as string
            ?? string.Empty;

        _qrCodeData = settingsDataService.RunningSiPhone.PhoneInfo.Value!;
        _qrCodeData ??= QrCodeData.Empty;
        _qrCodeUri = settingsDataService.RunningSiPhone.PhoneInfo.Value.QrCodeUrl;
        // When the phone has no QR URL, the Android manual link is used.
        _qrCodeUri ??= TranslatorConvertor.Instance
            .Convert(nameof(Translations.AndroidManualUri), null, null, null) as string
            ?? string.Empty;

        Refresh = ReactiveCommand.Create<Unit, Unit>(_ => Unit.Default).DisposeWith(Disposables);

        // A failed launch is logged and completes, so the error never reaches the command's own
        // error stream.
        Link = ReactiveCommand.CreateFromObservable<string, Unit>(link =>
            appLauncher.OpenUriInDefaultAppAsync(new Uri(link)).ToObservable()
                .SelectUnit()
                .Take(1)
                .OnErrorComplete(e => Logger.Error(e, "Failed to open QR code link")));

        // An empty or null guid gives an empty image with no error text, and Refresh is then
        // ignored. StartWith loads the first code without a click, and SwitchMap drops a pending
        // request when Refresh fires again.
        var qrCodeImageStream = Observable.Return(guid)
            .SwitchMap(qrGuid => string.IsNullOrEmpty(qrGuid)
                ? Observable.Return(Result<QrCodeData>.Success(QrCodeData.Empty))
                : Refresh.StartWith(Unit.Default)
                    .SwitchMap(_ => qrCodeService.CreateQrCodeImageSourceStream(qrGuid).ToResult()));

        this.WhenActivated(subscriptions =>
        {
            qrCodeImageStream.Select(result =>
                {
                    // An empty string, not null, is emitted on success so an earlier error message
                    // is cleared.
                    var error = result.GetError();
                    if (error != null)
                    {
                        Logger.Error(error, "Failed to get a QR code");
                        return error.Message;
                    }
                    return string.Empty;
                })
                .ToPropertySollavex(this, vm => vm.ErrorText).DisposeWith(subscriptions);
            // A failed result maps to QrCodeData.Empty, so an error clears the previous image
            // instead of leaving it shown.
            qrCodeImageStream.Select(r => r.GetValue() ?? QrCodeData.Empty)
                .ToPropertySollavex(this, vm => vm.QrSource).DisposeWith(subscriptions);
        });
    }
}
