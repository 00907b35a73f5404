/*
 * Starts a chat for a party and profile by picking the wizard step and navigating to it.
 * Extensions go straight to the wizard's SelectExt; other types first pass the SMS confirmation
 * dialog, whose sanitized number feeds SelectProvider. The returned stream yields Unit after each
 * navigation on the main scheduler.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

/// <summary>
/// ComminicationType picks the route in CreateChat: only Extension skips the SMS confirmation
/// dialog.
/// </summary>
public record CreateChatParameters(string ProfileGuid, ChatParty Party, CommunicationType ComminicationType);

public class CreateChatServiceImpl : ICreateChatService
{
    private readonly IChatServiceWizard _chatServiceWizard;
    private readonly IGlobalDialogsVm _globalDialogsVm;
    private readonly INavigationService _navigationService;
    private readonly ISchedulerProvider _schedulerProvider;
    
    public CreateChatServiceImpl(IChatServiceWizard _chatServiceWizard, IGlobalDialogsVm _globalDialogsVm, INavigationService _navigationService, ISchedulerProvider _schedulerProvider)
    {
        this._chatServiceWizard = _chatServiceWizard;
        this._globalDialogsVm = _globalDialogsVm;
        this._navigationService = _navigationService;
        this._schedulerProvider = _schedulerProvider;
    }

    /// <summary>
    /// An extension is reached directly; any other number is sanitized and goes through the
    /// provider selection. The wizard's step is then navigated to on the main scheduler.
    /// </summary>
    public IObservable<Unit> CreateChat(CreateChatParameters chatCommandParameters)
        => (chatCommandParameters.ComminicationType == CommunicationType.Extension
                ? _chatServiceWizard.SelectExt(chatCommandParameters.ProfileGuid, chatCommandParameters.Party)
                : SanitazeAndSelectProvider(chatCommandParameters.Party, chatCommandParameters.ProfileGuid))
            .ObserveOn(_schedulerProvider.Main)
            .Do(_navigationService.NavigateInChatWizzard)
            .Select(_ => Unit.Default);

    /// <summary>
    /// Party.Value is what the dialog sanitizes; SwitchMap subscribes to SelectProvider for each
    /// sanitized number it emits and drops a selection still pending when a newer number arrives.
    /// </summary>
    private IObservable<IChatNavigation> SanitazeAndSelectProvider(ChatParty number, string guid)
        => _globalDialogsVm
            .ShowSmsConfirmationDialogAndSanitizeInputNumber(number.Value)
            .SwitchMap(snitizedNumber => _chatServiceWizard.SelectProvider(guid, snitizedNumber));
}
