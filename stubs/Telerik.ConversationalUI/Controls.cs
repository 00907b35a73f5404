// Stand-in for Telerik UI for WinUI (not served): buttons, DelegateCommand, ChildrenOfType and RadChat, a plain chat
// list. RadChat shows its message groups in a list (each message through the DataTemplate found under the key
// "<MessageType>Template" in the resources above it, else a TextMessageControl or ImageCard), an input box, a send
// button that runs SendCommand with the chat, and a toolbar with the ToolBarCommands.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Telerik.UI.Xaml.Controls.ConversationalUI;

namespace Telerik.UI.Xaml.Controls
{
    public partial class RadButton : Button
    {
    }

    public partial class RadToggleButton : ToggleButton
    {
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public static class ChildrenOfTypeExtensions
    {
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element)
            where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T found)
                {
                    yield return found;
                }
                foreach (var descendant in child.ChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }
    }

    public partial class RadChat : Control
    {
        private const string TemplateXaml = """
            <ControlTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
                             xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
                             xmlns:t="using:Telerik.UI.Xaml.Controls">
              <Grid>
                <Grid.RowDefinitions><RowDefinition Height="*" /><RowDefinition Height="Auto" /><RowDefinition Height="Auto" /><RowDefinition Height="Auto" /></Grid.RowDefinitions>
                <ListView x:Name="PART_MessageList" SelectionMode="None" />
                <TextBlock x:Name="PART_TypingIndicator" Grid.Row="1" Margin="12,4" />
                <ItemsControl x:Name="PART_ToolBarItemsControl" Grid.Row="2" Visibility="Collapsed" />
                <Border x:Name="InputBoxContainer" Grid.Row="3" Padding="8">
                  <Grid ColumnSpacing="8">
                    <Grid.ColumnDefinitions><ColumnDefinition Width="Auto" /><ColumnDefinition Width="*" /><ColumnDefinition Width="Auto" /></Grid.ColumnDefinitions>
                    <t:RadToggleButton x:Name="PART_ToolBarButton" Content="+" />
                    <TextBox x:Name="PART_InputBox" Grid.Column="1" AcceptsReturn="False" />
                    <t:RadButton x:Name="SendButton" Grid.Column="2" Content="&#x27A4;" />
                  </Grid>
                </Border>
              </Grid>
            </ControlTemplate>
            """;

        public static readonly DependencyProperty SendCommandProperty =
            DependencyProperty.Register(nameof(SendCommand), typeof(ICommand), typeof(RadChat), new PropertyMetadata(null));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(RadChat), new PropertyMetadata(false));

        public static readonly DependencyProperty TimeBreakIntervalProperty =
            DependencyProperty.Register(nameof(TimeBreakInterval), typeof(TimeSpan), typeof(RadChat), new PropertyMetadata(TimeSpan.FromMinutes(5)));

        public static readonly DependencyProperty TimeBreakFormatProperty =
            DependencyProperty.Register(nameof(TimeBreakFormat), typeof(string), typeof(RadChat), new PropertyMetadata("g"));

        public static readonly DependencyProperty TypingIndicatorTextProperty =
            DependencyProperty.Register(nameof(TypingIndicatorText), typeof(string), typeof(RadChat), new PropertyMetadata(null, (d, _) => ((RadChat)d).UpdateTypingIndicator()));

        public static readonly DependencyProperty TypingIndicatorVisibilityProperty =
            DependencyProperty.Register(nameof(TypingIndicatorVisibility), typeof(Visibility), typeof(RadChat), new PropertyMetadata(Visibility.Collapsed, (d, _) => ((RadChat)d).UpdateTypingIndicator()));

        private readonly ObservableCollection<UIElement> _rows = new();
        private TextBox _input;
        private TextBlock _typingIndicator;

        public RadChat()
        {
            // The template is set as a local value, and in WinUI a local value outranks a Style
            // setter, so a Template given through a Style for RadChat never applies here.
            // Telerik's RadChat instead takes its template from its default style, which an app's
            // Style can replace.
            Template = (ControlTemplate)XamlReader.Load(TemplateXaml);
            MessageListItems.CollectionChanged += (_, _) => Rebuild();
        }

        public event EventHandler<MessageResultEventArgs> ReportMessageResult;

        public ObservableCollection<ToolBarCommand> ToolBarCommands { get; } = new();

        public ObservableCollection<MessageGroupViewModel> MessageGroups { get; } = new();

        /// <summary>The list's items: message groups and time breaks (the formatted date of a group further than TimeBreakInterval from the one before).</summary>
        public ObservableCollection<object> MessageListItems { get; } = new();

        public ICommand SendCommand
        {
            get => (ICommand)GetValue(SendCommandProperty);
            set => SetValue(SendCommandProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public TimeSpan TimeBreakInterval
        {
            get => (TimeSpan)GetValue(TimeBreakIntervalProperty);
            set => SetValue(TimeBreakIntervalProperty, value);
        }

        public string TimeBreakFormat
        {
            get => (string)GetValue(TimeBreakFormatProperty);
            set => SetValue(TimeBreakFormatProperty, value);
        }

        public string TypingIndicatorText
        {
            get => (string)GetValue(TypingIndicatorTextProperty);
            set => SetValue(TypingIndicatorTextProperty, value);
        }

        public Visibility TypingIndicatorVisibility
        {
            get => (Visibility)GetValue(TypingIndicatorVisibilityProperty);
            set => SetValue(TypingIndicatorVisibilityProperty, value);
        }

        /// <summary>Adds the message to the last group when it has the same author and comes within TimeBreakInterval, else to a new group.</summary>
        public void AddMessage(MessageBase message)
        {
            message.Chat = this;
            var last = MessageGroups.LastOrDefault();
            var lastMessage = last?.Messages.LastOrDefault();
            if (last != null && ReferenceEquals(last.Author, message.Author) && lastMessage != null
                && message.CreationDate - lastMessage.CreationDate < TimeBreakInterval)
            {
                last.Messages.Add(message);
                return;
            }
            if (lastMessage == null || message.CreationDate - lastMessage.CreationDate >= TimeBreakInterval)
            {
                MessageListItems.Add(message.CreationDate.ToString(TimeBreakFormat));
            }
            var group = new MessageGroupViewModel(message.Author);
            group.Messages.Add(message);
            MessageGroups.Add(group);
            MessageListItems.Add(group);
        }

        public void RemoveMessage(MessageBase message)
        {
            foreach (var group in MessageGroups.Where(g => g.Messages.Remove(message)).ToList())
            {
                if (group.Messages.Count == 0)
                {
                    MessageGroups.Remove(group);
                    MessageListItems.Remove(group);
                }
            }
            message.Chat = null;
        }

        public void ClearInput()
        {
            if (_input != null)
            {
                _input.Text = string.Empty;
            }
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_MessageList") is ListView list)
            {
                list.ItemsSource = _rows;
            }
            _typingIndicator = GetTemplateChild("PART_TypingIndicator") as TextBlock;
            _input = GetTemplateChild("PART_InputBox") as TextBox;
            if (GetTemplateChild("SendButton") is Button send)
            {
                send.Click += (_, _) => Send();
            }
            if (_input != null)
            {
                _input.KeyDown += (_, e) =>
                {
                    if (e.Key == Windows.System.VirtualKey.Enter)
                    {
                        Send();
                        e.Handled = true;
                    }
                };
            }
            if (GetTemplateChild("PART_ToolBarItemsControl") is ItemsControl toolbar)
            {
                toolbar.ItemsSource = ToolBarCommands.Select(c => new Button { Content = "\uD83D\uDCCE", Command = c.Command }).ToList();
                if (GetTemplateChild("PART_ToolBarButton") is ToggleButton toggle)
                {
                    toggle.Checked += (_, _) => toolbar.Visibility = Visibility.Visible;
                    toggle.Unchecked += (_, _) => toolbar.Visibility = Visibility.Collapsed;
                }
            }
            UpdateTypingIndicator();
            Rebuild();
        }

        internal void OnReportMessageResult(MessageResultEventArgs args) => ReportMessageResult?.Invoke(this, args);

        private void Send()
        {
            if (IsReadOnly || string.IsNullOrWhiteSpace(_input?.Text) || SendCommand?.CanExecute(this) != true)
            {
                return;
            }
            SendCommand.Execute(this);
        }

        private void UpdateTypingIndicator()
        {
            if (_typingIndicator != null)
            {
                _typingIndicator.Text = TypingIndicatorText ?? string.Empty;
                _typingIndicator.Visibility = TypingIndicatorVisibility;
            }
        }

        private void Rebuild()
        {
            _rows.Clear();
            foreach (var item in MessageListItems)
            {
                _rows.Add(item is MessageGroupViewModel group
                    ? new MessageGroup(this, group) { DataContext = group }
                    : new TextBlock { Text = item?.ToString(), HorizontalAlignment = HorizontalAlignment.Center, Opacity = 0.7 });
            }
        }

        internal DataTemplate FindTemplate(MessageBase message)
        {
            var key = message is TextMessage ? "TextMessageTemplate" : message is ImageCardMessage ? "ImageCardMessageTemplate" : null;
            if (key == null)
            {
                return null;
            }
            for (DependencyObject element = this; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is FrameworkElement { Resources: { } resources } && resources.TryGetValue(key, out var found))
                {
                    return found as DataTemplate;
                }
            }
            return Application.Current?.Resources.TryGetValue(key, out var appTemplate) == true ? appTemplate as DataTemplate : null;
        }
    }
}

namespace Telerik.UI.Xaml.Controls.ConversationalUI
{
    /// <summary>One author's messages: the author's name over each message.</summary>
    public partial class MessageGroup : ContentControl
    {
        private readonly RadChat _chat;
        private readonly MessageGroupViewModel _group;
        private readonly StackPanel _panel = new() { Spacing = 4, Margin = new Thickness(8, 4, 8, 4) };

        public MessageGroup(RadChat chat, MessageGroupViewModel group)
        {
            _chat = chat;
            _group = group;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            Content = _panel;
            group.Messages.CollectionChanged += OnMessagesChanged;
            Unloaded += (_, _) => group.Messages.CollectionChanged -= OnMessagesChanged;
            Fill();
        }

        private void OnMessagesChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        private void Fill()
        {
            _panel.Children.Clear();
            var mine = ReferenceEquals(_group.Author, Author.DefaultAuthor);
            _panel.HorizontalAlignment = mine ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            if (!mine)
            {
                _panel.Children.Add(new TextBlock { Text = _group.Author?.Name ?? string.Empty, Opacity = 0.7 });
            }
            foreach (var message in _group.Messages)
            {
                var template = _chat.FindTemplate(message);
                _panel.Children.Add(template != null
                    ? new ContentPresenter { Content = message, ContentTemplate = template }
                    : message is ImageCardMessage ? new ImageCard { DataContext = message } : new TextMessageControl { DataContext = message });
            }
        }
    }

    /// <summary>Base of the message controls: follows the message (its DataContext) and its inline status.</summary>
    public abstract partial class MessageControlBase : Control
    {
        private MessageBase _message;

        protected MessageControlBase(string templateXaml)
        {
            // As in RadChat, the template is a local value here, so a Template set through a Style
            // for these message controls has no effect.
            Template = (ControlTemplate)XamlReader.Load(templateXaml);
            DataContextChanged += (_, _) => Follow(DataContext as MessageBase);
        }

        protected MessageBase Message => _message;

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Update();
        }

        protected abstract void Update();

        protected void SetText(string part, string text)
        {
            if (GetTemplateChild(part) is TextBlock block)
            {
                block.Text = text ?? string.Empty;
                block.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        protected void UpdateInline()
        {
            var inline = (Message as IInlineMessage)?.InlineViewModel;
            SetText("PART_Status", inline?.StatusVisibility == Visibility.Visible ? inline.Status : null);
            SetText("PART_CreationDate", inline?.CreationDateVisibility == Visibility.Visible ? Message.CreationDate.ToString("t") : null);
        }

        private void Follow(MessageBase message)
        {
            if (_message != null)
            {
                _message.PropertyChanged -= OnChanged;
                if (_message is IInlineMessage old)
                {
                    old.InlineViewModel.PropertyChanged -= OnChanged;
                }
            }
            _message = message;
            if (message != null)
            {
                message.PropertyChanged += OnChanged;
                if (message is IInlineMessage inline)
                {
                    inline.InlineViewModel.PropertyChanged += OnChanged;
                }
            }
            Update();
        }

        private void OnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => DispatcherQueue.TryEnqueue(Update);
    }

    public partial class TextMessageControl : MessageControlBase
    {
        private const string TemplateXaml = """
            <ControlTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
              <Border Padding="10,6" CornerRadius="8" Background="{ThemeResource CardBackgroundFillColorDefaultBrush}">
                <StackPanel>
                  <TextBlock x:Name="PART_TextMessageTextBlock" TextWrapping="Wrap" IsTextSelectionEnabled="True" />
                  <TextBlock x:Name="PART_Status" FontSize="11" Opacity="0.7" />
                  <TextBlock x:Name="PART_CreationDate" FontSize="11" Opacity="0.7" />
                </StackPanel>
              </Border>
            </ControlTemplate>
            """;

        public TextMessageControl()
            : base(TemplateXaml)
        {
        }

        protected override void Update()
        {
            if (GetTemplateChild("PART_TextMessageTextBlock") is TextBlock text)
            {
                text.Text = (Message as TextMessage)?.Text ?? string.Empty;
            }
            UpdateInline();
        }
    }

    /// <summary>An image card: image, subtitle, text, status and one button per visible response action.</summary>
    public partial class ImageCard : MessageControlBase
    {
        private const string TemplateXaml = """
            <ControlTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
              <Border Padding="10,6" CornerRadius="8" Background="{ThemeResource CardBackgroundFillColorDefaultBrush}">
                <StackPanel Spacing="4">
                  <Image x:Name="PART_Image" MaxHeight="200" Stretch="Uniform" />
                  <TextBlock x:Name="PART_Title" FontWeight="SemiBold" TextWrapping="Wrap" />
                  <TextBlock x:Name="PART_SubTitle" Opacity="0.7" TextWrapping="Wrap" />
                  <TextBlock x:Name="PART_Text" TextWrapping="Wrap" />
                  <StackPanel x:Name="PART_Actions" Orientation="Horizontal" Spacing="4" />
                  <TextBlock x:Name="PART_Status" FontSize="11" Opacity="0.7" />
                  <TextBlock x:Name="PART_CreationDate" FontSize="11" Opacity="0.7" />
                </StackPanel>
              </Border>
            </ControlTemplate>
            """;

        public ImageCard()
            : base(TemplateXaml)
        {
        }

        protected override void Update()
        {
            var card = Message as ImageCardMessage;
            if (GetTemplateChild("PART_Image") is Image image)
            {
                image.Source = card?.ImageSource;
            }
            SetText("PART_Title", card?.Title);
            SetText("PART_SubTitle", card?.SubTitle);
            SetText("PART_Text", card?.Text);
            if (GetTemplateChild("PART_Actions") is StackPanel actions)
            {
                actions.Children.Clear();
                foreach (var action in card?.ReportActions.Where(a => a.CommandButtonVisibility == Visibility.Visible) ?? [])
                {
                    actions.Children.Add(new Button { Content = action.Text, Command = action.Command, CommandParameter = action });
                }
            }
            UpdateInline();
        }
    }
}
