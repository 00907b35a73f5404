using System;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// The file name a recorded prompt is saved under, checked by PromptFilenameValidation. The form counts
/// as edited once the name changes or the owner's command runs, so the warning shows only then.
/// </summary>
public class FileNameValidationVm : ReactiveValidationObject, IActivatableViewModel
{
    public FileNameValidationVm(ILocalizationService localizationService, IObservable<bool> isExecuting = null)
    {
        var validation = this.WhenAnyValue(x => x.FileName)
            .Select(name => PromptFilenameValidation.ValidateFileName(name, localizationService));
        this.ValidationRule(x => x.FileName, validation);

        this.IsValid().ToPropertyEx(this, x => x.IsFormValid);
        this.WhenAnyValue(x => x.FileName).Skip(1).Select(_ => true)
            .Merge((isExecuting ?? Observable.Empty<bool>()).Where(executing => executing))
            .ToPropertyEx(this, x => x.IsFormEdited);
        validation.CombineLatest(this.WhenAnyValue(x => x.IsFormEdited),
                (state, edited) => edited && !state.IsValid ? state.Text.ToSingleLine() : string.Empty)
            .ToPropertyEx(this, x => x.WarningText);
    }

    /// <summary>
    /// The form PromptDialogFactory builds it in, beside the dialog's upload service; the rule needs
    /// only the texts.
    /// </summary>
    public FileNameValidationVm(ISchedulerProvider schedulerProvider, IPromptUploadService uploadService, IMyPhoneManager myPhoneManager,
        ILoggerFactory loggerFactory, IProfileRegistry profileRegistry, IAsserts asserts, ILocalizationService localizationService)
        : this(localizationService)
    {
    }

    public ViewModelActivator Activator { get; } = new();

    [Reactive] public string FileName { get; set; }

    public string FileNameName => nameof(FileName);

    [ObservableAsProperty] public bool IsFormValid { get; }

    [ObservableAsProperty] public bool IsFormEdited { get; }

    [ObservableAsProperty] public string WarningText { get; }
}

public interface IFileNameValidationVmFactory
{
    FileNameValidationVm Create(IObservable<bool> isExecuting);
}

public class FileNameValidationVmFactory(ILocalizationService localizationService) : IFileNameValidationVmFactory
{
    public FileNameValidationVm Create(IObservable<bool> isExecuting) => new(localizationService, isExecuting);
}
