/*
 * Page typed to a ShellVM view model through ReactiveUI's ReactivePage.
 */
using ReactiveUI;

namespace _talraNo.Data.Shell.UI;

public class ShellPageReactive : ReactivePage<ShellVM>
{
    public ShellPageReactive()
    {
    }
}
