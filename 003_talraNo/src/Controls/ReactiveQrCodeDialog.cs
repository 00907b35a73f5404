namespace _talraNo.Controls;

public class ReactiveQrCodeDialog : ReactiveContentDialog<QrCodeDialogVm>
{
    /// <summary>
    /// Passes null to the base constructor.
    /// </summary>
    public ReactiveQrCodeDialog() : base(null)
    {
    }
}
