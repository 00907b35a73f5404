/*
 * An immutable record describing one queue agent, with name, number, login and availability flags,
 * and priority.
 */
namespace _talraNo.Data.Network.MyPhone.State.Queues;

public record AgentInfo(string FirstName,
                        string LastName,
                        string Number,
                        bool LoggedIn,
                        bool Available,
                        int Priority);
