namespace _talraNo.Data.Conferences;

public interface IConfParticipant {

    public sealed record Conference(ConfParticipant Participant) : IConfParticipant {
        /// <summary>
        /// A live participant has only the conference-side id; the selected-participant part stays
        /// empty.
        /// </summary>
        public ParticipantItemId Id { get; } = new(Participant.Id, String.Empty);
    }

    public sealed record Schedule(SelectedParticipant Participant) : IConfParticipant {
        /// <summary>
        /// A scheduled participant has no conference id yet, so the dummy fills that part.
        /// </summary>
        public ParticipantItemId Id { get; } = new(ConfParticipantId.Dummy, Participant.Id);
    }

    ParticipantItemId Id { get; }

}
