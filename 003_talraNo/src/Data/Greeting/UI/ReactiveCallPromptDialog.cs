using _talraNo.Controls;
using Microsoft.Extensions.DependencyInjection;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// Content dialog for CallPromptDialogVm; the optional factory is passed to the base to build the
/// view model from a service scope.
/// </summary>
public class ReactiveCallPromptDialog : ReactiveContentDialog<CallPromptDialogVm>
{
    public ReactiveCallPromptDialog(Func<IServiceScope, CallPromptDialogVm>? viewModelFactory = null)
        : base(viewModelFactory)
    {
    }
}
