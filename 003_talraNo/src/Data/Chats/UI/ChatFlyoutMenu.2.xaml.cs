/*
 * A flyout menu control for a chat that exposes a chat object, child content and an
 * add-participants flag as dependency properties, and answers its view model's item deletion
 * requests. The constructor resolves the view model and a dialog factory, then registers the
 * deletion handler for each activation. The handler shows a confirmation dialog and reports
 * whether the user confirmed.
 */
using _talraNo.UI;
using ReactiveUI;
using System;
using Windows.Foundation;

namespace _talraNo.Data.Chats.UI
{
    [global::Microsoft.UI.Xaml.Markup.ContentProperty(Name = "Body")]
    public sealed partial class ChatFlyoutMenu : ChatFlyoutMenuReactive
    {
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ChatInfoProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(ChatInfo), typeof(ChatInfo), typeof(ChatFlyoutMenu), new global::Microsoft.UI.Xaml.PropertyMetadata(default(ChatInfo)));
        /// <summary>
        /// Because of the ContentProperty attribute, child content written inside this control in
        /// XAML is stored here.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty BodyProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(Body), typeof(object), typeof(ChatFlyoutMenu), new global::Microsoft.UI.Xaml.PropertyMetadata(default(object)));

        public ChatInfo ChatInfo
        {
            get => (ChatInfo)GetValue(ChatInfoProperty);
            set => SetValue(ChatInfoProperty, value);
        }

        public object Body
        {
            get => GetValue(BodyProperty);
            set => SetValue(BodyProperty, value);
        }

        private readonly IDialogFactory _dialogFactory;

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty AddParticipantsProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(AddParticipants), typeof(bool), typeof(ChatFlyoutMenu), new global::Microsoft.UI.Xaml.PropertyMetadata(false));

        public bool AddParticipants
        {
            get => (bool)GetValue(AddParticipantsProperty);
            set => SetValue(AddParticipantsProperty, value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ChatFlyoutMenu()
        {
            // ViewModel must be set before WhenActivated, because the handler delegate captures
            // this instance.
            ViewModel = App.GetReactiveVm<ChatFlyoutMenuVm>();
            _dialogFactory = App.GetService<IDialogFactory>();

            // ReactiveUI runs the delegate on each activation and disposes the registration on
            // deactivation, so only one handler is active at a time.
            this.WhenActivated(RegisterItemDeletionInteractionHandler(ViewModel));

            InitializeComponent();
        }

        public Action<Action<IDisposable>> RegisterItemDeletionInteractionHandler(ChatFlyoutMenuVm viewModel)
        {
            // The IDisposable returned by RegisterHandler goes to the ReactiveUI callback, which
            // ties the handler's lifetime to activation.
            return act => act(viewModel.ItemDeletionInteraction.RegisterHandler(async interactionContext =>
            {
                // The string arguments are resource keys for the dialog texts, not display text.
                var result = await _dialogFactory.CreateConfirmationDialog(
                    XamlRoot,
                    "t_Recording_DeleteConfirmMessage/Text",
                    "t_Delete/Text",
                    "t_Cancel/Text",
                    "t_ConfirmAction/Text").ShowAsync();
                // Only the Primary button counts as confirmation. Cancel or any other close gives
                // false.
                interactionContext.SetOutput(new Util.InteractionResult(result is global::Microsoft.UI.Xaml.Controls.ContentDialogResult.Primary));
            }));
        }
    }
}
