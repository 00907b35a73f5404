/*
 * Reactive page bound to ChatSelectParticipantVm, adding no behavior.
 */
namespace _talraNo.Data.Chats.UI
{
	public class ChatSelectParticipantsReactivePage : ReactiveUI.ReactivePage<ChatSelectParticipantVm> { }
}
