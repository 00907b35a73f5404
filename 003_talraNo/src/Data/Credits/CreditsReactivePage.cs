/*
 * Declares a non-generic page class typed to CreditsPageVm through ReactivePage.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

namespace _talraNo.Data.Credits
{
    public class CreditsReactivePage : ReactivePage<CreditsPageVm>
    {
    }
}
