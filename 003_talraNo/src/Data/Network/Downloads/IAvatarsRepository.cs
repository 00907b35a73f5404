/*
 * Avatar file paths per profile, returned as strings.
 */
namespace _talraNo.Data.Network.Downloads;

using System;

/// <summary>
/// Represents downloader of avatars.
/// </summary>
public interface IAvatarsRepository
{
    IObservable<string> GetMyProfileAvatar(string profileGuid);
    /// <summary>
    /// secure, key and emitEmptyIfNotCached are optional, defaulting to false, null and false.
    /// </summary>
    IObservable<string> GetAvatar(string profileGuid, Uri avatarUrl, bool secure = false, string? key = null, bool emitEmptyIfNotCached = false);
}
