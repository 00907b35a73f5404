/*
 * Registers ReactiveUI interaction handlers that answer a request by showing a WinUI ContentDialog
 * or a file-open picker, then turn what the user did into the interaction's output. Each dialog
 * invocation builds its dialog from the interaction input and collects its cleanup in a
 * per-invocation CompositeDisposable. That collection is nested in the registration's
 * CompositeDisposable, so disposing the handle a method returns both unregisters the handler and
 * hides any dialog still open. The public overloads check their arguments and, for the
 * InteractionResult shapes, delegate to private RegisterInteractionHandler variants. Those
 * variants can route showing through a panel dialog tracker, and they treat only the Primary
 * button as confirmation.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Util;

public static class InteractionExtensions
{
    /// <summary>
    /// Calls Handle and moves only the notifications returned to the caller onto the given
    /// scheduler; the handlers themselves are not rescheduled by this call.
    /// </summary>
    public static IObservable<TOutput> HandleOn<TInput, TOutput>(this IInteraction<TInput, TOutput> interaction,
        TInput input, IScheduler scheduler)
    {
        ArgumentNullException.ThrowIfNull(interaction);
        // A null input is rejected even when the interaction's input type allows null, so such
        // interactions cannot use this helper with null.
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(scheduler);

        return interaction.Handle(input).ObserveOn(scheduler);
    }

    /// <summary>
    /// The output here is not wrapped in InteractionResult, so the button the user pressed is
    /// ignored and outputSelector always supplies the output once the dialog closes.
    /// </summary>
    public static IDisposable RegisterDialogInteractionHandler<TDialog, TInput, TOutput>(
        this IInteraction<TInput, TOutput> interaction, Func<TInput, TDialog> createDialog,
        Func<TDialog, TOutput> outputSelector, IDialogManager dialogManager) where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(createDialog);
        ArgumentNullException.ThrowIfNull(outputSelector);
        ArgumentNullException.ThrowIfNull(dialogManager);

        // Holds the handler registration plus the cleanup collection of every invocation, so one
        // Dispose tears everything down.
        var interactionDisposable = new CompositeDisposable();

        interaction.RegisterHandler(async interactionContext =>
        {
            // The using disposes this collection when the invocation finishes; DisposeWith also
            // disposes it early if the registration is disposed while the dialog is still open,
            // and a second Dispose on a CompositeDisposable does nothing.
            using var dialogDisposables = new CompositeDisposable().DisposeWith(interactionDisposable);
            var dialog = createDialog(interactionContext.Input);
            // Hiding on dispose is what lets a pending ShowAsync complete when the registration is
            // torn down mid-dialog.
            dialogDisposables.Add(Disposable.Create(dialog.Hide));

            // Set the default close behavior for the dialog.
            dialogManager.CloseDialogStream
                .Subscribe(_ => dialog.Hide())
                .DisposeWith(dialogDisposables);

            // The returned ContentDialogResult is discarded; outputSelector reads its value from
            // the dialog's state after it has closed.
            await dialog.ShowAsync();

            interactionContext.SetOutput(outputSelector(dialog));
        }).DisposeWith(interactionDisposable);

        return interactionDisposable;
    }

    /// <summary>
    /// Wraps the output in InteractionResult&lt;TOutput&gt;, so the caller can tell whether the
    /// user confirmed before trusting the value.
    /// </summary>
    public static IDisposable RegisterDialogInteractionHandler<TDialog, TInput, TOutput>(
        this IInteraction<TInput, InteractionResult<TOutput>> interaction, Func<TInput, TDialog> createDialog,
        Func<TDialog, TOutput> outputSelector, IDialogManager dialogManager, bool ignoreDialogResult = false)
        where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(createDialog);
        ArgumentNullException.ThrowIfNull(outputSelector);
        ArgumentNullException.ThrowIfNull(dialogManager);

        var interactionDisposable = new CompositeDisposable();

        interaction.RegisterHandler(async interactionContext =>
        {
            using var dialogDisposables = new CompositeDisposable().DisposeWith(interactionDisposable);
            var dialog = createDialog(interactionContext.Input);
            dialogDisposables.Add(Disposable.Create(dialog.Hide));

            // Set the default close behavior for the dialog.
            dialogManager.CloseDialogStream
                .Subscribe(_ => dialog.Hide())
                .DisposeWith(dialogDisposables);

            var dialogResult = await dialog.ShowAsync();
            // For example, pressing a non-primary button gives confirmed false, so the output is
            // default and outputSelector is never called; with ignoreDialogResult true, the same
            // press still yields confirmed true with the selected value.
            var confirmed = ignoreDialogResult || dialogResult == ContentDialogResult.Primary;

            interactionContext.SetOutput(new InteractionResult<TOutput>(confirmed,
                !confirmed ? default : outputSelector(dialog)));
        }).DisposeWith(interactionDisposable);

        return interactionDisposable;
    }

    #region RegisterHandler Methods With InteractionResult

    /// <summary>
    /// For interactions that only need a yes/no answer, so no output selector is taken.
    /// </summary>
    public static IDisposable RegisterDialogInteractionHandler<TDialog, TInput>(
        this IInteraction<TInput, InteractionResult> interaction,
        Func<TInput, TDialog> createDialog, IDialogManager dialogManager)
        where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(createDialog);
        ArgumentNullException.ThrowIfNull(dialogManager);

        return interaction.RegisterInteractionHandler(createDialog, dialogManager);
    }

    /// <summary>
    /// Same as the plain overload, except the dialog is shown through the tracker's
    /// ShowAndTrackAsync instead of directly.
    /// </summary>
    public static IDisposable RegisterPanelDialogInteractionHandler<TDialog, TInput>(
        this IInteraction<TInput, InteractionResult> interaction,
        Func<TInput, TDialog> createDialog, IDialogManager dialogManager,
        IPanelDialogTracker panelDialogTracker)
        where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(createDialog);
        ArgumentNullException.ThrowIfNull(dialogManager);
        ArgumentNullException.ThrowIfNull(panelDialogTracker);

        return interaction.RegisterInteractionHandler(createDialog, dialogManager, panelDialogTracker);
    }

    /// <summary>
    /// Shared body of both InteractionResult overloads; a null tracker means the dialog is shown
    /// with ShowAsync.
    /// </summary>
    private static IDisposable RegisterInteractionHandler<TDialog, TInput>(
        this IInteraction<TInput, InteractionResult> interaction,
        Func<TInput, TDialog> createDialog, IDialogManager dialogManager,
        IPanelDialogTracker? panelDialogTracker = null)
        where TDialog : ContentDialog
    {
        var interactionDisposable = new CompositeDisposable();

        interaction.RegisterHandler(async interactionContext =>
        {
            using var dialogDisposables = new CompositeDisposable().DisposeWith(interactionDisposable);
            // Registers dialog.Hide in dialogDisposables before any close subscription is added,
            // so disposal always hides the dialog.
            var dialog = CreateDialogWithDisposedInteractionCloseBehavior(createDialog, interactionContext.Input,
                dialogDisposables);

            // Every emission on CloseDialogStream hides this dialog; the subscription ends with
            // the invocation.
            UseDefaultDialogCloseBehavior(dialog, dialogManager.CloseDialogStream, dialogDisposables);

            ContentDialogResult result;
            if (panelDialogTracker != null)
            {
                result = await panelDialogTracker.ShowAndTrackAsync(dialog);
            }
            else
            {
                result = await dialog.ShowAsync();
            }

            // Only Primary counts as confirmation; a dialog closed by Hide, whether from the close
            // stream or from disposal, reports None and yields false.
            interactionContext.SetOutput(new InteractionResult(result == ContentDialogResult.Primary));
        }).DisposeWith(interactionDisposable);

        return interactionDisposable;
    }

    #endregion

    #region RegisterHandler Methods With InteractionResult<TOutput>

    /// <summary>
    /// This variant takes no dialog manager, so CloseDialogStream is never watched.
    /// attachCustomDialogCloseBehavior is not null-checked; when it is null, the dialog closes only
    /// by user action or by disposal of the returned handle.
    /// </summary>
    public static IDisposable RegisterDialogInteractionHandler<TDialog, TInput, TOutput>(
        this IInteraction<TInput, InteractionResult<TOutput>> interaction,
        Func<TInput, TDialog> createDialog, Func<TDialog, TOutput> outputSelector,
        Action<TDialog, TInput, CompositeDisposable> attachCustomDialogCloseBehavior,
        bool ignoreDialogResult = false)
        where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(createDialog);
        ArgumentNullException.ThrowIfNull(outputSelector);

        return interaction.RegisterInteractionHandler(createDialog, outputSelector, attachCustomDialogCloseBehavior,
            ignoreDialogResult: ignoreDialogResult);
    }

    /// <summary>
    /// Panel-tracked counterpart of the custom-close overload; the same null allowance applies to
    /// attachCustomDialogCloseBehavior.
    /// </summary>
    public static IDisposable RegisterPanelDialogInteractionHandler<TDialog, TInput, TOutput>(
        this IInteraction<TInput, InteractionResult<TOutput>> interaction,
        Func<TInput, TDialog> createDialog, Func<TDialog, TOutput> outputSelector,
        Action<TDialog, TInput, CompositeDisposable> attachCustomDialogCloseBehavior,
        IPanelDialogTracker panelDialogTracker,
        bool ignoreDialogResult = false) where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(createDialog);
        ArgumentNullException.ThrowIfNull(outputSelector);
        ArgumentNullException.ThrowIfNull(panelDialogTracker);

        return interaction.RegisterInteractionHandler(createDialog, outputSelector, attachCustomDialogCloseBehavior,
            panelDialogTracker, ignoreDialogResult);
    }

    /// <summary>
    /// Shared body of both custom-close overloads; the order is create, attach close behavior,
    /// show, then read the output.
    /// </summary>
    private static IDisposable RegisterInteractionHandler<TDialog, TInput, TOutput>(
        this IInteraction<TInput, InteractionResult<TOutput>> interaction,
        Func<TInput, TDialog> createDialog, Func<TDialog, TOutput> outputSelector,
        Action<TDialog, TInput, CompositeDisposable> attachCustomDialogCloseBehavior,
        IPanelDialogTracker? panelDialogTracker = null,
        bool ignoreDialogResult = false) where TDialog : ContentDialog
    {
        var interactionDisposable = new CompositeDisposable();

        interaction.RegisterHandler(async interactionContext =>
        {
            using var dialogDisposables = new CompositeDisposable().DisposeWith(interactionDisposable);
            var dialog = CreateDialogWithDisposedInteractionCloseBehavior(createDialog, interactionContext.Input,
                dialogDisposables);

            // The custom action receives dialogDisposables, so any subscription it adds there ends
            // with this invocation or with the registration.
            UseCustomDialogCloseBehaviorIfSpecified(dialog, interactionContext.Input,
                attachCustomDialogCloseBehavior, dialogDisposables);

            ContentDialogResult result;
            if (panelDialogTracker != null)
            {
                result = await panelDialogTracker.ShowAndTrackAsync(dialog);
            }
            else
            {
                result = await dialog.ShowAsync();
            }

            // With ignoreDialogResult true, a dialog hidden by disposal also counts as confirmed,
            // and outputSelector then reads whatever state the dialog holds.
            var confirmed = ignoreDialogResult || result == ContentDialogResult.Primary;

            interactionContext.SetOutput(new InteractionResult<TOutput>(confirmed,
                !confirmed ? default : outputSelector(dialog)));
        }).DisposeWith(interactionDisposable);

        return interactionDisposable;
    }

    #endregion

    /// <summary>
    /// Answers a Unit request with a chosen file path, or with null when the user cancels; each
    /// filter string is passed unchanged to the picker. The handle returned is the bare
    /// registration, with no nested cleanup.
    /// </summary>
    public static IDisposable RegisterFilePickerHandler(this IInteraction<Unit, string> interaction,
        Windows.Storage.Pickers.PickerLocationId suggestedLocation,
        params string[] filters)
    {
        return interaction.RegisterHandler(async context =>
        {
            var filePicker = new Windows.Storage.Pickers.FileOpenPicker();

            // WinUI desktop apps must bind a picker to a window handle before showing it; this
            // uses the main window's handle.
            WinRT.Interop.InitializeWithWindow.Initialize(filePicker, WinUIEx.WindowExtensions.GetWindowHandle(App.MainWindow));

            // The thumbnail view and the suggested start location only shape how the picker first
            // appears; they do not limit which files can be picked.
            filePicker.ViewMode = Windows.Storage.Pickers.PickerViewMode.Thumbnail;
            filePicker.SuggestedStartLocation = suggestedLocation;

            foreach (var filter in filters)
            {
                filePicker.FileTypeFilter.Add(filter);
            }

            var pickedFile = await filePicker.PickSingleFileAsync();
            if (pickedFile == null)
            {
                // A cancelled picker yields null rather than an empty path, so callers must check
                // for null.
                context.SetOutput(null);
                return;
            }

            context.SetOutput(pickedFile.Path);
        });
    }

    #region Dialog Helper Methods

    /// <summary>
    ///     Creates a dialog and attaches a disposable that closes the dialog when the interaction is disposed.
    /// </summary>
    /// <remarks>
    ///     This method is useful for when a dialog should close if an interaction has closed. This is different in circumstances
    ///     when a dialog has been opened, but the interaction has been cancelled or terminated before the dialog has been closed
    ///     by the user/external UI event.
    /// </remarks>
    private static TDialog CreateDialogWithDisposedInteractionCloseBehavior<TInput, TDialog>(
        Func<TInput, TDialog> createDialogFunc, TInput? input, CompositeDisposable dialogDisposables)
        where TDialog : ContentDialog
    {
        var dialog = createDialogFunc(input);
        // Disposing dialogDisposables now hides the dialog, which ends its pending show with a
        // None result that callers map to unconfirmed unless ignoreDialogResult is set.
        dialogDisposables.Add(Disposable.Create(dialog.Hide));
        return dialog;
    }

    /// <summary>
    ///     Default close behavior - Closes the dialog when DialogManager emits CloseDialog event.
    /// </summary>
    private static void UseDefaultDialogCloseBehavior<TDialog>(TDialog dialog, IObservable<Unit> closeDialogStream,
        CompositeDisposable dialogDisposables)
        where TDialog : ContentDialog
    {
        closeDialogStream
            .Subscribe(_ => dialog.Hide())
            .DisposeWith(dialogDisposables);
    }

    /// <summary>
    ///     Sets a custom dialog close / dispose behavior on a dialog, if the dialog should close in circumstances
    ///     that are different to the standard dialog close.
    /// </summary>
    private static void UseCustomDialogCloseBehaviorIfSpecified<TDialog, TInput>(TDialog dialog, TInput input,
        Action<TDialog, TInput, CompositeDisposable> attachCustomDialogCloseBehavior,
        CompositeDisposable dialogDisposables) where TDialog : ContentDialog
    {
        // The null-conditional call makes the custom close behavior optional; with none given,
        // nothing beyond the Hide registered at creation is added.
        attachCustomDialogCloseBehavior?.Invoke(dialog, input, dialogDisposables);
    }

    #endregion
}
