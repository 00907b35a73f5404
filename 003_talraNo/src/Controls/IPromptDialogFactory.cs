using _talraNo.Data.Greeting;

namespace _talraNo.Controls
{
    /// <summary>
    /// Creates dialog view models for recording a greeting prompt or calling to hear one, for a
    /// greeting profile or for the office-hours override.
    /// </summary>
    public interface IPromptDialogFactory
    {
        RecordPromptDialogVm CreateGreetingDialogVm(GreetingProfileType profileType);

        RecordPromptDialogVm CreateOverrideOfficeHoursDialogVm();

        CallPromptDialogVm CreateGreetingCallPromptDialogVm(GreetingProfileType profileType);

        CallPromptDialogVm CreateOverrideOfficeHoursCallPromptDialogVm();
    }
}
