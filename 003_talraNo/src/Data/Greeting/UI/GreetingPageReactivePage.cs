using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// Non-generic subclass closes the generic base over the greetings view model, so XAML can name it.
/// </summary>
public class GreetingPageReactivePage : BaseSollavexReactivePage<GreetingVm>
{
}
