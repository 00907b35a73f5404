/*
 * Office-hours override operations keyed by profile GUID. It fetches departments and custom prompt
 * files, uploads a prompt with progress, deletes a prompt, and saves a forwarding rule. It also
 * inherits the prompt-call contract.
 */
using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Controls;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.OverrideOfficeHours;

public interface IOverrideOfficeHoursService : IPromptCallService
{
    IObservable<ImmutableArray<Department>> GetDepartments(string profileGuid);

    IObservable<ImmutableArray<CustomPromptFile>> GetPrompts(string profileGuid);

    /// <summary>
    /// This overload also takes a selected file name alongside the profile GUID.
    /// </summary>
    IObservable<ImmutableArray<CustomPromptFile>> GetPrompts(string profileGuid, string selectedFileName);

    IObservable<DownloadProgress> UploadCustomPrompts(string profileGuid, string filePath, string fileName);

    IObservable<Unit> DeletePrompt(string profileGuid, string fileName);

    IObservable<Unit> Save(string profileGuid, OfficeHoursForwardingRule forwardingRule);
}
