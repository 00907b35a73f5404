/*
 * Exposes a command that asks the call service to place a greeting prompt call for the active
 * profile and turns its failures into localized error text. Each value the command produces also
 * flows out through CloseDialogStream. Errors reach ErrorText only through the private subject,
 * and only while the view model is activated.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Greeting.UI
{
    public class CallPromptDialogVm : BaseReactiveActivatableVm
    {
        public readonly FileNameValidationVm FileValidationVm;
        private readonly string _fileNameBase;

        public IObservable<Unit> CloseDialogStream { get; }
        public ReactiveCommand<string, Unit> CallForGreeting { get; }

        private readonly Subject<Exception> _errorStream = new();

        [ObservableAsProperty] public string? ErrorText { get; }

        public CallPromptDialogVm(
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory,
            IAsserts asserts,
            IPromptCallService promptCallService,
            IProfileRegistry profileRegistry,
            ILocalizationService localizationService,
            FileNameValidationVm fileNameValidationVm) : base(schedulerProvider, loggerFactory.Get<CallPromptDialogVm>(), asserts)
        {
            // Reads the current profile id once, because Take(1) stops after the first result, so
            // later profile changes do not trigger more calls. With no active profile the command
            // still yields a value, so the dialog closes without any call being placed.
            CallForGreeting = ReactiveCommand.CreateFromObservable((string fileName)
                => profileRegistry
                    .GetActiveProfileGuidStream()
                    .SwitchMap(guid => string.IsNullOrEmpty(guid)
                        ? Observable.Return(Unit.Default) // No active profile
                        : promptCallService.CallForPrompt(guid, fileName)
                )
                .Take(1)
                .OnErrorComplete(e =>
                {
                    // The error is pushed to the subject before it is logged. A Subject keeps
                    // nothing, so an error raised while the view model is not activated never
                    // reaches ErrorText.
                    _errorStream.OnNext(e);
                    Logger.Error(e, "Failed to request a call for greeting");
                })
            );

            FileValidationVm = fileNameValidationVm;

            CloseDialogStream = CallForGreeting;

            _fileNameBase = localizationService.GetString("p_greeting_filename_base");

            this.WhenActivated(d =>
            {
                _errorStream.Select(localizationService.GetErrorText)
                    .ToPropertyEx(this, x => x.ErrorText, scheduler: schedulerProvider.Main)
                    .DisposeWith(d);
            });
        }
    }
}
