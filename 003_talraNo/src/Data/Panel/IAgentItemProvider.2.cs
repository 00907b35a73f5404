using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Panel;

/// <summary>
/// pendant to the <see cref="AgentDataItem" /> of the desktop app's QueueAgent.cs
/// <see cref="_talraNo.Data.Contacts.IContactItemProvider"/> for UI
/// </summary>
public interface IAgentItemProvider
{
    string Number { get; }

    /// <summary>
    /// Emits updated AgentDataItem values for the agent identified by Number.
    /// </summary>
    IObservable<AgentDataItem> DataStream { get; }
}
