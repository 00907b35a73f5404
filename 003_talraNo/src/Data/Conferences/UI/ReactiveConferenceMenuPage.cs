using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;

namespace _talraNo.Data.Conferences.UI;

/// <summary>
/// Non-generic subclass fixing the page base to ConferenceMenuVm, since XAML cannot name generic
/// base types.
/// </summary>
public class ReactiveConferenceMenuPage : BaseSollavexReactivePage<ConferenceMenuVm>
{
    public ReactiveConferenceMenuPage() { }
}
