using System;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using System.Reactive;

namespace _talraNo.Data.CallForwarding.UI.Extensions
{
    public static class RecordingInteractionExtensions
    {
        /// <summary>
        /// Shows the given text, such as a recording's transcription, in a scrollable dialog with a
        /// single OK button; the string passed to the interaction is the dialog body.
        /// </summary>
        public static IDisposable RegisterInformationInteractionHandler(
            this IInteraction<string, InteractionResult> interaction,
            Func<XamlRoot> getXamlRoot,
            IDialogFactory dialogFactory,
            IDialogManager dialogManager)
        {
            // All four arguments are checked up front so a missing dependency fails at
            // registration rather than when the first dialog is requested.
            ArgumentNullException.ThrowIfNull(interaction, nameof(interaction));
            ArgumentNullException.ThrowIfNull(getXamlRoot, nameof(getXamlRoot));
            ArgumentNullException.ThrowIfNull(dialogFactory, nameof(dialogFactory));
            ArgumentNullException.ThrowIfNull(dialogManager, nameof(dialogManager));


            // getXamlRoot is called each time a dialog is built, not at registration, so the
            // dialog attaches to whatever root is current when the interaction fires.
            return interaction.RegisterDialogInteractionHandler(
                input =>
                    dialogFactory.CreateScrollableInfoDialog(
                        getXamlRoot(),
                        "t_Transcription/Text",
                        input,
                        "t_OK/Text"),
                dialogManager);
        }

        /// <summary>
        /// Asks the user to confirm deleting a recording; the interaction input carries no data, so
        /// the dialog text is fixed.
        /// </summary>
        public static IDisposable RegisterItemDeletionInteractionHandler(
            this IInteraction<Unit, InteractionResult> interaction,
            Func<XamlRoot> getXamlRoot,
            IDialogFactory dialogFactory,
            IDialogManager dialogManager)
        {
            ArgumentNullException.ThrowIfNull(interaction, nameof(interaction));
            ArgumentNullException.ThrowIfNull(getXamlRoot, nameof(getXamlRoot));
            ArgumentNullException.ThrowIfNull(dialogFactory, nameof(dialogFactory));
            ArgumentNullException.ThrowIfNull(dialogManager, nameof(dialogManager));

            return interaction.RegisterDialogInteractionHandler(
                _ => dialogFactory.CreateConfirmationDialog(
                    getXamlRoot(),
                    "t_Recording_DeleteConfirmMessage/Text",
                    "t_Delete/Text",
                    "t_Cancel/Text",
                    "t_ConfirmAction/Text"),
                dialogManager);
        }
    }
}
