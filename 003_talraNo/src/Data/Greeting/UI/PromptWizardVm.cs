using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// Walks the record dialog through its steps: name the file, record, listen back, upload. NextStep
/// takes the step shown and emits the one it moves to; Reset goes back to naming from the Listen step.
/// </summary>
public class PromptWizardVm : BaseReactiveActivatableVm
{
    public PromptWizardVm(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts)
        : base(schedulerProvider, loggerFactory.Get<PromptWizardVm>(), asserts)
    {
        var canReset = this.WhenAnyValue(vm => vm.CurrentStep).Select(step => step == PromptRecordStep.Listen);
        NextStep = ReactiveCommand.Create<PromptRecordStep, PromptRecordStep>(
            step => step == PromptRecordStep.Upload ? step : step + 1);
        Reset = ReactiveCommand.Create(() => { }, canReset);

        NextStep.Merge(Reset.Select(_ => PromptRecordStep.FileName))
            .Subscribe(step => CurrentStep = step);
        this.WhenAnyValue(vm => vm.CurrentStep)
            .Select(step => step switch
            {
                PromptRecordStep.FileName => "t_Record/Text",
                PromptRecordStep.Record => "t_StopRecording/Text",
                _ => "t_Save/Text"
            })
            .ToPropertyEx(this, vm => vm.NextButtonText);
        canReset.Select(enabled => enabled ? "t_Record/Text" : string.Empty)
            .ToPropertyEx(this, vm => vm.IsResetEnabledText);
    }

    public ReactiveCommand<PromptRecordStep, PromptRecordStep> NextStep { get; }

    public ReactiveCommand<Unit, Unit> Reset { get; }

    [Reactive] public PromptRecordStep CurrentStep { get; private set; }

    [ObservableAsProperty] public string NextButtonText { get; }

    [ObservableAsProperty] public string IsResetEnabledText { get; }
}
