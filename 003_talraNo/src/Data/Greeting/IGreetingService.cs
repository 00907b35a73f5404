/*
 * Greeting files per profile: upload with progress, a file list, the current greeting per
 * GreetingProfileType as an immutable dictionary, delete, update, and a server refresh.
 */
namespace _talraNo.Data.Greeting;

using System;
using System.Collections.Immutable;
using _talraNo.Controls;
using _talraNo.Data.Network.Http;

public interface IGreetingService : IPromptCallService
{
    /// <summary>
    /// Uploads report progress with the DownloadProgress type; IGreetingUploadService.Upload has
    /// the same signature.
    /// </summary>
    IObservable<DownloadProgress> Upload(string profileGuid, string filePath, string fileName);
    IObservable<ImmutableList<GreetingFile>> GetGreetingFiles(string profileGuid);
    IObservable<ImmutableDictionary<GreetingProfileType, GreetingFile>> GetCurrentGreetings(string profileGuid);
    IObservable<System.Reactive.Unit> DeleteGreeting(string profileGuid, string fileName);
    IObservable<System.Reactive.Unit> UpdateGreeting(string profileGuid, GreetingProfileType type, string fileName);
    IObservable<System.Reactive.Unit> UpdateGreetingsFromServer(string profileGuid);
}
