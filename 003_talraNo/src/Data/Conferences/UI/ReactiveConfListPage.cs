using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Conferences.UI;

/// <summary>
/// Non-generic subclass so markup can name this page type, since XAML cannot express generic bases.
/// </summary>
public class ReactiveConfListPage : BaseSollavexReactivePage<ConfListVm>
{
}
