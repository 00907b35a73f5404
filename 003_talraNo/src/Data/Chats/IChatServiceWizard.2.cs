using _talraNo.Data.Contacts;
using System.Collections.Generic;
using System.Reactive;

namespace _talraNo.Data.Chats;

/// <summary>
/// Each selection step returns the next navigation target in the chat creation wizard.
/// </summary>
public interface IChatServiceWizard
{
    IObservable<IChatNavigation> SelectProvider(string profileGuid, string validNumber);
    IObservable<IChatNavigation> SelectProvider(string profileGuid, IReadOnlyList<CommunicationItem> communcationItems);
    IObservable<IChatNavigation> SelectExt(IReadOnlyList<Contact> contacts);
    IObservable<IChatNavigation> SelectExt(string profileGuid, ChatParty chatParty);
    /// <summary>
    /// Emits when the wizard for the given profile should be left.
    /// </summary>
    IObservable<Unit> ExitWizardStream(string profileGuid);
}
