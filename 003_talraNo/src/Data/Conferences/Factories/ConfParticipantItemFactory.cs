using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences.Factories;

/// <summary>
/// Builds list items for conference participants, either live conference participants or ones
/// picked while scheduling.
/// </summary>
public class ConfParticipantItemFactory(ILoggerFactory loggerFactory, IUserPictureService userPictureService, IContactResolver contactResolver, INameFormatService nameFormatService, ILocalizationService localizationService) : IConfParticipantItemFactory
{
    public IConfParticipantItem Create(string profileGuid, IConfParticipant participant, bool isVideo)
    {
        switch (participant)
        {
            // Live participants need the profile, logger, contact resolver and localization;
            // scheduled ones only need pictures and name formatting.
            case IConfParticipant.Conference conference:
                return new ConfParticipantItem(profileGuid, conference.Participant, loggerFactory, userPictureService, contactResolver, nameFormatService, localizationService);
            
            case IConfParticipant.Schedule schedule:
                // Items built from an existing schedule never switch to an emails-only view, so
                // the stream is a constant false.
                return new ScheduleConfParticipantItem(schedule.Participant, isVideo, Observable.Return(false), userPictureService, nameFormatService);
            
            // Any other participant subtype is rejected rather than given a default item.
            default:
                throw new ArgumentException("Unknown participant type", nameof(participant));
        }
    }

    /// <summary>
    /// Scheduling items are always created as non-video; their emails-only view follows the
    /// supplied stream.
    /// </summary>
    public ScheduleConfParticipantItem CreateScheduleItem(SelectedParticipant selectedParticipant, IObservable<bool> onlyEmailsStream)
    {
        return new ScheduleConfParticipantItem(selectedParticipant, false, onlyEmailsStream, userPictureService, nameFormatService);
    }
}
