using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Prompt;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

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
            IFileNameValidationVmFactory fileValidationVmFactory,
            IProfileRegistry profileRegistry,
            IGreetingService greetingService,
            ILocalizationService localizationService,
            ISchedulerProvider schedulerProvider)
        {
            // Take(1) turns the profile stream into a one-shot request, so later profile changes
            // do not trigger more calls.
            CallForGreeting = ReactiveCommand.CreateFromObservable((string fileName)
                => profileRegistry
                    .GetActiveProfileGuidStream()
                    .SwitchMap(guid => string.IsNullOrEmpty(guid)
                        ? Observable.Return(Unit.Default) // No active profile
                        : greetingService.CallForGreeting(guid, fileName)
                )
                .Take(1)
                .OnErrorComplete(e =>
                {
                    _errorStream.OnNext(e);
                    Logger.Error(e, "Failed to request a call for greeting");
                })
            );

            // The validation view model receives IsExecuting so it can react while a request runs.
            FileValidationVm = fileValidationVmFactory.Create(CallForGreeting.IsExecuting);

            CloseDialogStream = CallForGreeting.CloseDialogStream();

            _fileNameBase = localizationService["p_greeting_filename_base"];

            this.WhenActivated(d =>
            {
                // Bound only while activated; errors raised while inactive are not replayed,
                // because a Subject keeps no history.
                _errorStream.SelectMap(TextConverter.Convert)
                    .ToPropertyEx(this, x => x.ErrorText, scheduler: schedulerProvider.Main);
            });
        }
    }
}
