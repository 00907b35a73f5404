/*
 * Sets up the greeting page. The constructor gives each of the six selectors its profile type.
 * Each time the page is activated, it links the view model's four interactions to their UI
 * handlers: record dialog, call-prompt dialog, file picker and delete confirmation. All four
 * handlers are released together when the page is deactivated.
 */
using _talraNo.Controls;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using System.Reactive.Disposables;
using Windows.Storage.Pickers;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// The greetings page: one selector per status; recording, calling for a prompt, picking a file and
/// confirming a delete go through the view model's interactions, handled here while the page is shown.
/// </summary>
public sealed partial class GreetingPage : GreetingPageReactivePage
{
    public GreetingPage()
    {
        InitializeComponent();
        // The selectors share one control type, so ProfileType alone tells each which greeting
        // profile it stands for.
        DefaultSelector.ProfileType = GreetingProfileType.Default;
        AvailableSelector.ProfileType = GreetingProfileType.Available;
        AwaySelector.ProfileType = GreetingProfileType.Away;
        DndSelector.ProfileType = GreetingProfileType.Dnd;
        CustomAvailableSelector.ProfileType = GreetingProfileType.CustomAvailable;
        CustomAwaySelector.ProfileType = GreetingProfileType.CustomAway;

        // Registrations are disposed with subscriptions on deactivation, so each showing of the
        // page registers them anew and they never stack.
        this.WhenActivated(subscriptions =>
        {
            // The dialog gets its view model from a service scope; the profile type carried by the
            // interaction picks which greeting the recording is for.
            ViewModel!.ItemPromptCreation.RegisterDialogInteractionHandler(profileType =>
                    new RecordPromptDialog(scope => scope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateGreetingDialogVm(profileType))
                    {
                        XamlRoot = XamlRoot!
                    }, _dialogManager)
                .DisposeWith(subscriptions);

            ViewModel!.ItemPromptCall.RegisterDialogInteractionHandler(profileType =>
                    new CallPromptDialog(scope => scope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateGreetingCallPromptDialogVm(profileType))
                    {
                        XamlRoot = XamlRoot!
                    }, _dialogManager)
                .DisposeWith(subscriptions);

            // Picking starts in the music library and offers only .wav files.
            ViewModel!.FilePicker
                .RegisterFilePickerHandler(PickerLocationId.MusicLibrary, new[] { ".wav" })
                .DisposeWith(subscriptions);

            // The interaction's input is ignored here, and the four strings are resource keys, not
            // display text.
            ViewModel!.ItemDeletionInteraction.RegisterDialogInteractionHandler(_ => _dialogFactory.CreateConfirmationDialog(
                    XamlRoot!,
                    "t_AreYouSureYouWantToDeletePrompt/Text",
                    "t_Delete/Text",
                    "t_Cancel/Text",
                    "t_ConfirmAction/Text"), _dialogManager)
                .DisposeWith(subscriptions);
        });
    }
}
