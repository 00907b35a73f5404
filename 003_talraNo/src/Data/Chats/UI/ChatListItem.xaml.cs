using _talraNo.Data.Chats.Chats;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Represents a user control for displaying a chat list item.
/// </summary>
public sealed partial class ChatListItem : UserControl
{
	/// <summary>
	/// Gets or sets the chat item.
	/// </summary>
	public ChatItem? ChatItem
	{
		// The metadata default is null, and casting null succeeds, so an unset item reads as null.
		get => (ChatItem)GetValue(ChatItemProperty);
		set => SetValue(ChatItemProperty, value);
	}

	/// <summary>
	/// Identifies the <see cref="ChatItem"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty ChatItemProperty =
		 DependencyProperty.Register(nameof(ChatItem), typeof(ChatItem), typeof(ChatListItem), new PropertyMetadata(null));

	/// <summary>
	/// Initializes a new instance of the <see cref="ChatListItem"/> class.
	/// </summary>
	public ChatListItem()
	{
		// Must run first, because it builds the XAML tree and its x:Bind bindings to ChatItem.
		this.InitializeComponent();
	}
}
