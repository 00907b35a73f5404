using System;
using Microsoft.Extensions.DependencyInjection;
using _talraNo.ViewModels;

namespace _talraNo.Controls;

/// <summary>
/// Dialog for recording a voice prompt; an optional factory builds its view model from a service
/// scope.
/// </summary>
public class ReactiveRecordPromptDialog : ReactiveContentDialog<RecordPromptDialogVm>
{
    public ReactiveRecordPromptDialog(Func<IServiceScope, RecordPromptDialogVm>? createModelFunc = null) : base(createModelFunc)
    {
    }
}
