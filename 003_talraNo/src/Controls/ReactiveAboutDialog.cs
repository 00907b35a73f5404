/*
 * Ties AboutDialogVm to the ReactiveContentDialog base and adds no behaviour of its own.
 */
namespace _talraNo.Controls
{
    public class ReactiveAboutDialog : ReactiveContentDialog<AboutDialogVm>
    {
        public ReactiveAboutDialog()
        {
        }
    }
}
