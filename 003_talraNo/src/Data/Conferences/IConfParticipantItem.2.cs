using _talraNo.Controls;
using System.ComponentModel;

namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Represents an item of a table conference participants.
    /// </summary>
    public interface IConfParticipantItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Nullable, so an item may exist without a conference participant id.
        /// </summary>
        ConfParticipantId? ConferenceParticipantId { get; }
        SelectedParticipant SelectedParticipant { get; }
        string ConferenceParticipantNumber { get; }

        bool IsMe { get; }
        bool IsConfParticipant { get; }
        UserPictureState UserPicture { get; }
        string Title { get; }
        string Subtitle { get; }
        ConfParticipantState State { get; }

        /// <summary>
        /// Refreshes this item in place from a newer participant snapshot.
        /// </summary>
        void Update(IConfParticipant participant);
    }
}
