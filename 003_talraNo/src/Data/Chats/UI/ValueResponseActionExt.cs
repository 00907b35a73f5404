/*
 * Chat response action whose command runs the base action command with itself as the argument.
 * After each run it sets the button visible again.
 */
using Microsoft.UI.Xaml;
using Telerik.UI.Xaml.Controls;
using Telerik.UI.Xaml.Controls.ConversationalUI;
using _talraNo.UI;

namespace _talraNo.Data.Chats.UI;

public class ValueResponseActionExt : ValueResponseAction
{
    private readonly DelegateCommand command;

    public override System.Windows.Input.ICommand Command => command;

    public ValueResponseActionExt(MessageBase message) : base(message)
    {
        command = new DelegateCommand(o =>
        {
            base.Command.CheckAndExecute(this);
            // Restores visibility after the base command runs, so the button stays shown for
            // repeat clicks.
            CommandButtonVisibility = Visibility.Visible;
        });
    }
}
