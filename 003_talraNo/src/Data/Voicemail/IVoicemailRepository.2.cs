using System;
using DynamicData;

namespace _talraNo.Data.Voicemail
{
    /// <summary>
    /// Voicemails are keyed by integer id; the count covers only new ones.
    /// </summary>
    public interface IVoicemailRepository
    {
        IObservable<IChangeSet<VoicemailRecord, int>> Voicemails { get; }
        IObservable<int> NewVoicemailsCountStream { get; }
    }
}
