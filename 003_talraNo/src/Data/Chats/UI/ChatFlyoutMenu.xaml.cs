/*
 * A user control that holds one chat, a set of chat commands and two flags as dependency
 * properties, and takes its child content through Body. Callers set these values, usually by
 * binding, and each one is stored in the control's dependency property storage with a null or
 * false default. The static IsBlockChatVisible helper turns the chat and the capability flag into
 * a Visibility, so block-related elements can be shown only when both allow it.
 */
using System.Windows.Input;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using _talraNo.Options.General;
using _talraNo.Util;
using Windows.Foundation;
using WinRT;

namespace _talraNo.Data.Chats.UI;

[ContentProperty(Name = nameof(Body))]
public sealed partial class ChatFlyoutMenu : UserControl
{
    /// <summary>
    /// The ContentProperty attribute on the class names Body, so content written directly inside
    /// this control's XAML element is assigned to Body. It defaults to null when no content is
    /// given.
    /// </summary>
    public static readonly DependencyProperty BodyProperty = DependencyProperty.Register(nameof(Body), typeof(object), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public object Body
    {
        get => (object)GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    /// <summary>
    /// Holds the chat the menu acts on and defaults to null. IsBlockChatVisible accepts a null chat
    /// and returns Collapsed for it.
    /// </summary>
    public static readonly DependencyProperty ChatInfoProperty = DependencyProperty.Register(nameof(ChatInfo), typeof(ChatInfo), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ChatInfo ChatInfo
    {
        get => (ChatInfo)GetValue(ChatInfoProperty);
        set => SetValue(ChatInfoProperty, value);
    }

    /// <summary>
    /// Each command property below is registered the same way, as an ICommand with a null default.
    /// A command that is never set or bound stays null.
    /// </summary>
    public static readonly DependencyProperty DeleteChatCommandProperty = DependencyProperty.Register(nameof(DeleteChatCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand DeleteChatCommand
    {
        get => (ICommand)GetValue(DeleteChatCommandProperty);
        set => SetValue(DeleteChatCommandProperty, value);
    }

    public static readonly DependencyProperty ArchiveChatCommandProperty = DependencyProperty.Register(nameof(ArchiveChatCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand ArchiveChatCommand
    {
        get => (ICommand)GetValue(ArchiveChatCommandProperty);
        set => SetValue(ArchiveChatCommandProperty, value);
    }

    public static readonly DependencyProperty UnarchiveChatCommandProperty = DependencyProperty.Register(nameof(UnarchiveChatCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand UnarchiveChatCommand
    {
        get => (ICommand)GetValue(UnarchiveChatCommandProperty);
        set => SetValue(UnarchiveChatCommandProperty, value);
    } 
    
    public static readonly DependencyProperty DealtWithCommandProperty = DependencyProperty.Register(nameof(DealtWithCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand DealtWithCommand
    {
        get => (ICommand)GetValue(DealtWithCommandProperty);
        set => SetValue(DealtWithCommandProperty, value);
    }

    public static readonly DependencyProperty EndChatCommandProperty = DependencyProperty.Register(nameof(EndChatCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand EndChatCommand
    {
        get => (ICommand)GetValue(EndChatCommandProperty);
        set => SetValue(EndChatCommandProperty, value);
    }

    public static readonly DependencyProperty TakeOwnershipCommandProperty = DependencyProperty.Register(nameof(TakeOwnershipCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand TakeOwnershipCommand
    {
        get => (ICommand)GetValue(TakeOwnershipCommandProperty);
        set => SetValue(TakeOwnershipCommandProperty, value);
    }

    public static readonly DependencyProperty BlockChatCommandProperty = DependencyProperty.Register(nameof(BlockChatCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand BlockChatCommand
    {
        get => (ICommand)GetValue(BlockChatCommandProperty);
        set => SetValue(BlockChatCommandProperty, value);
    }
    
    public static readonly DependencyProperty TransferChatCommandProperty = DependencyProperty.Register(nameof(TransferChatCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand TransferChatCommand
    {
        get => (ICommand)GetValue(TransferChatCommandProperty);
        set => SetValue(TransferChatCommandProperty, value);
    }
    
    public static readonly DependencyProperty AddParticipantsCommandProperty = DependencyProperty.Register(nameof(AddParticipantsCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand AddParticipantsCommand
    {
        get => (ICommand)GetValue(AddParticipantsCommandProperty);
        set => SetValue(AddParticipantsCommandProperty, value);
    }
    
    /// <summary>
    /// A plain flag rather than a command, defaulting to false until a caller sets or binds it.
    /// </summary>
    public static readonly DependencyProperty AddParticipantsProperty = DependencyProperty.Register(nameof(AddParticipants), typeof(bool), typeof(ChatFlyoutMenu), new PropertyMetadata(false));
    
    public bool AddParticipants
    {
        get => (bool)GetValue(AddParticipantsProperty);
        set => SetValue(AddParticipantsProperty, value);
    }
    
    public static readonly DependencyProperty BlockNumberCommandProperty = DependencyProperty.Register(nameof(BlockNumberCommand), typeof(ICommand), typeof(ChatFlyoutMenu), new PropertyMetadata(null));
    public ICommand BlockNumberCommand
    {
        get => (ICommand)GetValue(BlockNumberCommandProperty);
        set => SetValue(BlockNumberCommandProperty, value);
    }
    /// <summary>
    /// Defaults to false, so IsBlockChatVisible returns Collapsed for any chat until this flag is
    /// set to true.
    /// </summary>
    public static readonly DependencyProperty BlockChatNumberCapabilityProperty = DependencyProperty.Register(nameof(BlockChatNumberCapability), typeof(bool), typeof(ChatFlyoutMenu), new PropertyMetadata(false));
    public bool BlockChatNumberCapability
    {
        get => (bool)GetValue(BlockChatNumberCapabilityProperty);
        set => SetValue(BlockChatNumberCapabilityProperty, value);
    }

    /// <summary>
    /// InitializeComponent builds the elements declared in the paired XAML file; the dependency
    /// properties above keep their defaults until callers set them.
    /// </summary>
    public ChatFlyoutMenu()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Returns Visible only when all three conditions hold: ExternalNumber is non-empty,
    /// AnonymousParticipant is null, and hasCapability is true. A null chatInfo makes
    /// ExternalNumber read as null through ?., so IsNullOrEmpty is true. The &amp;&amp; then
    /// short-circuits, and chatInfo.AnonymousParticipant is never read, so no null dereference
    /// happens. For example, a chat with ExternalNumber set and no anonymous participant, but with
    /// hasCapability false, gives Collapsed.
    /// </summary>
    public static Visibility IsBlockChatVisible(ChatInfo chatInfo, bool hasCapability) =>
        !string.IsNullOrEmpty(chatInfo?.ExternalNumber) &&
        chatInfo.AnonymousParticipant == null &&
        hasCapability
            ? Visibility.Visible
            : Visibility.Collapsed;
}
