/*
 * Streams contact selection settings and applies a list of selected participants, returning a Unit
 * observable.
 */
namespace _talraNo.Data.Conferences;

using System;
using System.Collections.Generic;
using System.Reactive;

public interface IConfParticipantManager
{
    IObservable<ContactSelectionSettings> GetContactSelectionSettingsStream();
    IObservable<Unit> ApplyChange(IReadOnlyList<SelectedParticipant> selectedParticipants);
}
