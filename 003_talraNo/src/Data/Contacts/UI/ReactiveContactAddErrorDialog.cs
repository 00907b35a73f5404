using ReactiveUI;
using _talraNo.Controls;
using _talraNo.Data.Util;
using System.Reactive.Disposables;

namespace _talraNo.Data.Contacts.UI
{
    /// <summary>
    /// Adds no behaviour of its own; it fixes the view model type for ReactiveContentDialog.
    /// </summary>
    public class ReactiveContactAddErrorDialog : ReactiveContentDialog<ContactAddErrorDialogVm>
    {
        public ReactiveContactAddErrorDialog() : base(null)
        {
        }
    }
}
