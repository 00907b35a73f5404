namespace _talraNo.Data.Conferences.Factories
{
    /// <summary>
    /// Wraps one selected participant as a list item.
    /// </summary>
    public interface ISelectedParticipantItemFactory
    {
        SelectedParticipantItem Create(SelectedParticipant selectedCi);
    }
}
