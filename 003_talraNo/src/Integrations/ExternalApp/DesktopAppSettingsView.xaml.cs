/*
 * Call states that can trigger a notification: Ringing (0) or Connected (1).
 */
namespace _talraNo.Integrations.ExternalApp;

public enum SelectedNotifyWhenCallStateOptions
{
    Ringing,

    Connected
}
