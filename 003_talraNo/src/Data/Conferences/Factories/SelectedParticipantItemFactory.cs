using _talraNo.Data.Contacts;
using _talraNo.Data.Shared;

namespace _talraNo.Data.Conferences.Factories;

/// <summary>
/// Wraps a selected participant in a list item with picture and formatted name.
/// </summary>
public sealed class SelectedParticipantItemFactory(IUserPictureService userPictureService, INameFormatService nameFormatService) : ISelectedParticipantItemFactory
{
    public SelectedParticipantItem Create(SelectedParticipant selectedCi)
    {
        return new SelectedParticipantItem(selectedCi, userPictureService, nameFormatService);
    }
}
