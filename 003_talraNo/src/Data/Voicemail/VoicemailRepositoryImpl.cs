/*
 * Exposes two shared streams that follow the active profile: voicemail change sets and the count
 * of new voicemails. On each profile change the previous profile's subscription is dropped and one
 * for the new profile starts. A missing profile gives no changes or a count of zero. Ref counting
 * keeps one service subscription while any subscriber exists.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using DynamicData;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailRepositoryImpl : IVoicemailRepository
{
    public VoicemailRepositoryImpl(IProfileRegistry profileRegistry, IVoicemailService voicemailService,
        ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        var logger = loggerFactory.Get<VoicemailRepositoryImpl>();

        Voicemails = profileRegistry.GetActiveProfileGuidStream()
            .Select(profileGuid =>
            {
                if (profileGuid == null)
                {
                    return Observable.Empty<IChangeSet<VoicemailRecord, int>>();
                }

                return voicemailService.CreateVMailRecordStream(profileGuid)
                    .RetryWithBackOff((Exception e, int attempt) =>
                    {
                        // The wait grows 5 seconds per attempt: attempt 0 waits 5, attempt 3 waits
                        // 20, and from attempt 11 it stays at 60.
                        var timeout = Math.Min((attempt + 1) * 5, 60); // max timeout is 60 seconds.
                        logger.Error(e, "Voicemails stream failed, retry in {RetryTimeout} seconds", timeout);
                        return TimeSpan.FromSeconds(timeout);
                    }, schedulerProvider.Main);
            })
            .Switch()
            .Publish()
            .RefCount();

        NewVoicemailsCountStream = profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(profileGuid =>
            {
                return string.IsNullOrEmpty(profileGuid)
                    ? Observable.Return(0)
                    : voicemailService.CreateNewVoiceMailCountStream(profileGuid);
            })
            .StartWith(0)
            .DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main)
            .Replay(1)
            .RefCount();
    }

    public IObservable<int> NewVoicemailsCountStream { get; }

    public IObservable<IChangeSet<VoicemailRecord, int>> Voicemails { get; }
}
