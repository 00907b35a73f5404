using System.Reactive.Linq;
using _talraNo.Data.Profiles;
using DynamicData;
using JetBrains.Annotations;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail
{
    [PublicAPI]
    public sealed class VoicemailRepositoryImpl : IVoicemailRepository
    {
        public VoicemailRepositoryImpl([FromKeyedServices(ProfileConstants.ServiceKey)] IProfileRegistry profileRegistry,
                                        IVoicemailService voicemailService,
                                        ISchedulerProvider schedulerProvider,
                                        ILoggerFactory loggerFactory)
        {
            var logger = loggerFactory.Get<VoicemailRepositoryImpl>();

            // Each active-profile change switches to that profile's record stream, and a null
            // profile yields an empty stream. One shared subscription serves all observers while
            // any remain.
            Voicemails = profileRegistry
                .GetActiveProfileGuidStream()
                .Select(profileGuid => profileGuid is null
                    ? Observable.Empty<IChangeSet<VoicemailRecord, int>>()
                    : voicemailService.CreateVMailRecordStream(profileGuid)
                        .RetryWithBackOff(
                            (e, num) =>
                            {
                                // The delay grows by five seconds per failed attempt and is capped
                                // at a minute: attempt 0 waits 5 s, attempt 3 waits 20 s, attempt
                                // 11 and later wait 60 s.
                                var retryTimeout = Math.Min((num + 1) * 5, 60);

                                logger.Error(e,
                                             "Voicemails stream failed, retry in {RetryTimeout} seconds",
                                             retryTimeout);

                                return TimeSpan.FromSeconds(retryTimeout);
                            },
                            schedulerProvider.Main))
                .Switch()
                .Publish()
                .RefCount();

            // An empty or null profile counts as zero. Starting with 0 and replaying the last
            // value gives late subscribers a count at once, and repeated equal counts are dropped.
            NewVoicemailsCountStream = profileRegistry
                .GetActiveProfileGuidStream()
                .SwitchMap(profileGuid => string.IsNullOrEmpty(profileGuid)
                    ? Observable.Return(0)
                    : voicemailService.CreateNewVoiceMailCountStream(profileGuid))
                .StartWith(0)
                .DistinctUntilChanged()
                .ObserveOn(schedulerProvider.Main)
                .Replay(bufferSize: 1)
                .RefCount();
        }

        public IObservable<int> NewVoicemailsCountStream { get; }

        public IObservable<IChangeSet<VoicemailRecord, int>> Voicemails { get; }
    }
}
