using System;
using System.Reactive;

namespace _talraNo.Controls
{
    /// <summary>
    /// Places a call that plays or records the prompt file of the given profile.
    /// </summary>
    public interface IPromptCallService
    {
        IObservable<Unit> CallForPrompt(string profileGuid, string fileName);
    }
}
