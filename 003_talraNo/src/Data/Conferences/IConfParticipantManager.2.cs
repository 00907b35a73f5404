using System;
using System.Collections.Generic;
using System.Reactive;

namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Supplies picker settings and applies the chosen participant list as one change.
    /// </summary>
    public interface IConfParticipantManager
    {
        IObservable<ContactSelectionSettings> GetContactSelectionSettingsStream();
        IObservable<Unit> ApplyChange(IReadOnlyList<SelectedParticipant> selectedParticipants);
    }
}
