/*
 * Declares avatar lookups that return observable string streams keyed by a profile GUID, with
 * optional secure, key and empty-if-not-cached flags.
 */
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Network.Downloads;

public interface IAvatarsRepository
{
    IObservable<string> GetMyProfileAvatar(string profileGuid);
    IObservable<string> GetAvatar(string profileGuid, Uri avatarUrl, bool secure = false, string? key = null, bool emitEmptyIfNotCached = false);
}
