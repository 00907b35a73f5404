namespace _talraNo.Data.Conferences.Factories;

using System;

/// <summary>
/// Factory for creating conference participant display items.
/// </summary>
public interface IConfParticipantItemFactory
{
    IConfParticipantItem Create(string profileGuid, IConfParticipant participant, bool isVideo);
    /// <summary>
    /// Takes a stream rather than a bool, so later email-only changes can reach the item.
    /// </summary>
    ScheduleConfParticipantItem CreateScheduleItem(SelectedParticipant selectedParticipant, IObservable<bool> onlyEmailsStream);
}
