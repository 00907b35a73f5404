using System;
using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Controls;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Greeting
{
    /// <summary>
    /// Greetings are kept per status type; updating assigns a stored file name to one type.
    /// </summary>
    public interface IGreetingService : IPromptCallService
    {
        /// <summary>
        /// Reports progress while the file uploads under the given name.
        /// </summary>
        IObservable<DownloadProgress> Upload(string profileGuid, string filePath, string fileName);
        IObservable<ImmutableList<GreetingFile>> GetGreetingFiles(string profileGuid);
        /// <summary>
        /// Maps each status type to its current greeting file.
        /// </summary>
        IObservable<ImmutableDictionary<GreetingProfileType, GreetingFile>> GetCurrentGreetings(string profileGuid);
        IObservable<Unit> DeleteGreeting(string profileGuid, string fileName);
        IObservable<Unit> UpdateGreeting(string profileGuid, GreetingProfileType type, string fileName);
    }
}
