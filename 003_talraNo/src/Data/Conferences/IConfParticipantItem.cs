/*
 * Bindable view of one conference participant; INotifyPropertyChanged reports changes, and Update
 * takes a new IConfParticipant.
 */
namespace _talraNo.Data.Conferences;

using System.ComponentModel;
using _talraNo.Controls;

public interface IConfParticipantItem : INotifyPropertyChanged
{
    /// <summary>
    /// Nullable, so readers must handle items that have no conference participant id.
    /// </summary>
    ConfParticipantId? ConferenceParticipantId { get; }
    SelectedParticipant SelectedParticipant { get ; }
    string ConferenceParticipantNumber { get; }
    bool IsMe { get; }
    bool IsConfParticipant { get; }
    UserPictureState UserPicture { get; }
    string Title { get; }
    string Subtitle { get; }
    ConfParticipantState State { get; }
    void Update(IConfParticipant participant);
}
