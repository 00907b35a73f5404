/*
 * Reactive page bound to the voicemails view model, with no added members.
 */
using ReactiveUI;

namespace _talraNo.Data.Voicemail.UI;

public class VoiceMailsPageReactive : ReactivePage<VoicemailsVM>
{
}
