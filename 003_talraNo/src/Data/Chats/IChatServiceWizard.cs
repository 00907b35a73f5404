/*
 * Wizard steps that yield IChatNavigation: SelectProvider takes a number or communication items,
 * and SelectExt takes contacts or a chat party. ExitWizardStream emits Unit per profile.
 */
namespace _talraNo.Data.Chats;

using System;
using System.Collections.Generic;
using System.Reactive;
using _talraNo.Data.Contacts;

public interface IChatServiceWizard
{
    IObservable<IChatNavigation> SelectProvider(string profileGuid, string validNumber);
    IObservable<IChatNavigation> SelectProvider(string profileGuid, IReadOnlyList<CommunicationItem> communcationItems);
    IObservable<IChatNavigation> SelectExt(IReadOnlyList<Contact> contacts);
    IObservable<IChatNavigation> SelectExt(string profileGuid, ChatParty chatParty);
    IObservable<Unit> ExitWizardStream(string profileGuid);
}
