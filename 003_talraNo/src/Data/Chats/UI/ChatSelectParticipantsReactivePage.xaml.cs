/*
 * Declares a page typed to ChatSelectParticipantVm whose constructor does no extra setup.
 */
using _talraNo.Data.Chats;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class ChatSelectParticipantsReactivePage : ReactivePage<ChatSelectParticipantVm>
{
    public ChatSelectParticipantsReactivePage()
    {
    }
}
