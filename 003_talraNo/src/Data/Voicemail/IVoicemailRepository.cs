/*
 * Voicemail records as int-keyed DynamicData change sets, plus a new-count stream.
 */
using DynamicData;
using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail;

public interface IVoicemailRepository
{
    IObservable<IChangeSet<VoicemailRecord, int>> Voicemails { get; }

    IObservable<int> NewVoicemailsCountStream { get; }
}
