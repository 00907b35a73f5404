/*
 * Empty reactive user control typed to DurationVm, adding nothing to its base.
 */
using _talraNo.ViewModels;
using ReactiveUI;

namespace _talraNo.Controls;

public class DurationReactive : ReactiveUI.ReactiveUserControl<DurationVm>
{
    public DurationReactive()
    {
    }
}
