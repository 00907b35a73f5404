using System.Reactive.Subjects;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Controls
{
    /// <summary>
    /// View model for the dialog that asks the phone system to call the user so a greeting can be
    /// recorded under a given file name.
    /// </summary>
    public class CallPromptDialogVm : BaseReactiveActivatableVm
    {
        public CallPromptDialogVm(IPromptCallService promptCallService, IProfileRegistry profileRegistry,
            ILocalizationService localizationService, ISchedulerProvider schedulerProvider)
        {
            FileValidationVm = new FileNameValidationVm()
                .MergeInto(Validations);
            CallForGreeting = ReactiveCommand.CreateFromObservable(Fn, outputScheduler: schedulerProvider.MainThreadScheduler);
            CloseDialogStream = CallForGreeting;
            _errorStream
                .Select(localizationService.GetErrorText)
                .ToPropertyEx(this, x => x.ErrorText, scheduler: schedulerProvider.Main);

            // Uses whatever profile is active when the command runs; with no active profile it
            // completes without placing a call. Take(1) ends the command after the first result,
            // so later profile changes never trigger another call.
            IObservable<Unit> Fn(string fileName) =>
                profileRegistry.GetActiveProfileGuidStream()
                    .SwitchMap(guid => string.IsNullOrEmpty(guid)
                        ? Observable.Return(Unit.Default)
                        : promptCallService.CallForPrompt(guid, fileName))
                    .Take(1)
                    .OnErrorComplete(e =>
                    {
                        _errorStream.OnNext(e);
                        Logger.Error(e, "Failed to request a call for greeting");
                    });
        }

        public readonly FileNameValidationVm FileValidationVm;
        public IObservable<Unit> CloseDialogStream { get; }

        private readonly Subject<Exception> _errorStream = new();
        [ObservableAsProperty] public string? ErrorText { get; }

        public ReactiveCommand<string, Unit> CallForGreeting { get; }
    }
}
