using System.Reactive.Disposables;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.Settings.UI;

[Navigate(GoBack = false)]
public sealed partial class SettingsMenuPage
{
    public SettingsMenuPage()
    {
        this.InitializeComponent();

        this.InitInstanceCounter();

        // The handler is registered per activation and disposed on deactivation, so reopening the
        // page never stacks a second QR dialog handler.
        this.WhenActivated(subscription =>
        {
            RegisterOpenQrCodeHandler(ViewModel!.UserProfileSettingsVm.OpenQrInteraction)
                .DisposeWith(subscription);
        });
    }

    private IDisposable RegisterOpenQrCodeHandler(IInteraction<System.Reactive.Unit, InteractionResult> interaction)
    {
        // The dialog takes this page's XamlRoot, so it can only be built once the page is in the
        // visual tree.
        return interaction.RegisterDialogInteractionHandler(input => new QrCodeDialog { XamlRoot = this.XamlRoot },
            _dialogManager);
    }
}
