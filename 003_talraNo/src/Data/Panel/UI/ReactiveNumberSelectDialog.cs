/*
 * Names a concrete dialog type that binds ReactiveContentDialog to NumberSelectorVm. Its empty
 * constructor adds nothing, so all behaviour comes from the generic base.
 */
using System.Reactive;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Windows.Foundation;
using Windows.Foundation.Collections;
using static System.Net.Mime.MediaTypeNames;


namespace _talraNo.Data.Panel.UI
{
    public class ReactiveNumberSelectDialog : ReactiveContentDialog<NumberSelectorVm>
    {
        public ReactiveNumberSelectDialog()
        {
        }
    }
}
