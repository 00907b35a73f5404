/*
 * Pairs a notify-when selection with its display text; Id is the selection's integer value.
 */
namespace _talraNo.Integrations.ExternalApp;

public class NotifyWhenOption
{
    public int Id => (int)Selected;
    public SelectedNotifyWhenCallStateOptions Selected { get; set; }
    public string Translation { get; set; } = "Ringing";
}
