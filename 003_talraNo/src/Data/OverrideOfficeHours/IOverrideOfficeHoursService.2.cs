using System;
using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Controls;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.OverrideOfficeHours
{
    /// <summary>
    /// Manages departments, custom prompt files and saving a forwarding rule.
    /// </summary>
    public interface IOverrideOfficeHoursService : IPromptCallService
    {
        IObservable<ImmutableArray<Department>> GetDepartments(string profileGuid);
        IObservable<ImmutableArray<CustomPromptFile>> GetPrompts(string profileGuid);
        /// <summary>
        /// The second overload also takes the currently selected file name.
        /// </summary>
        IObservable<ImmutableArray<CustomPromptFile>> GetPrompts(string profileGuid, string selectedFileName);
        IObservable<DownloadProgress> UploadCustomPrompts(string profileGuid, string filePath, string fileName);
        IObservable<Unit> DeletePrompt(string profileGuid, string fileName);
        /// <summary>
        /// Sends the whole forwarding rule in one save.
        /// </summary>
        IObservable<Unit> Save(string profileGuid, OfficeHoursForwardingRule forwardingRule);
    }
}
