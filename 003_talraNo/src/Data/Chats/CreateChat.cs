/*
 * Holds the parameters for creating a chat, and a service that sanitizes a party's number through
 * the global dialogs view model before asking the wizard for the next navigation step.
 */
namespace _talraNo.Data.Chats;

using System;
using System.Reactive.Linq;
using Contacts;
using Messages;
using Shell;
using Shell.Dialogs;
using Util;

public record CreateChatParameters(string ProfileGuid, ChatParty Party, CommunicationType ComminicationType);

public class CreateChatServiceImpl : ICreateChatService
{
    private IChatServiceWizard _chatServiceWizard;
    private IGlobalDialogsVm _globalDialogsVm;
    private INavigationService _navigationService;
    private readonly ISchedulerProvider _schedulerProvider;
    
    public CreateChatServiceImpl(IChatServiceWizard _chatServiceWizard, IGlobalDialogsVm _globalDialogsVm, INavigationService _navigationService, ISchedulerProvider _schedulerProvider)
    {
        this._chatServiceWizard = _chatServiceWizard;
        this._globalDialogsVm = _globalDialogsVm;
        this._navigationService = _navigationService;
        this._schedulerProvider = _schedulerProvider;
    }

    /// <summary>
    /// Each sanitized number from GetSanitizedNumber is switched into SelectProvider with the same
    /// profile guid, so the wizard receives the cleaned value rather than number.Value.
    /// </summary>
    private IObservable<IChatNavigation> SanitazeAndSelectProvider(ChatParty number, string guid) => 
        _globalDialogsVm.GetSanitizedNumber(number.Value)
            .SwitchMap(snitizedNumber => _chatServiceWizard.SelectProvider(guid, snitizedNumber));
}
