/*
 * Declares the voicemails page as a reactive page bound to VoicemailsVM, with no members of its
 * own.
 */
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Voicemail.UI;

public class VoiceMailsPageReactive : BaseSollavexReactivePage<VoicemailsVM>;
