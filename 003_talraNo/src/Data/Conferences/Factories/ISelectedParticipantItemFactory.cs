/*
 * Builds a SelectedParticipantItem from one SelectedParticipant.
 */
namespace _talraNo.Data.Conferences.Factories;
public interface ISelectedParticipantItemFactory
{
    SelectedParticipantItem Create(SelectedParticipant selectedCi);
}
