// Stand-in for Telerik ConversationalUI (not served): the chat's messages, authors and response actions.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace Telerik.UI.Xaml.Controls.ConversationalUI;

/// <summary>
/// Minimal imitation of Telerik ConversationalUI chat types: change-notifying authors, text and
/// image-card messages with an inline status model, response actions that report a value to the
/// owning chat, and message groups. Set raises PropertyChanged only when the new value differs
/// under default equality.
/// </summary>
public abstract class ChatObservable : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        if (!EqualityComparer<T>.Default.Equals(field, value))
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

public class Author : ChatObservable
{
    private string _name;

    public Author(string name = null) => _name = name;

    /// <summary>The author of the user's own messages.</summary>
    public static Author DefaultAuthor { get; } = new();

    public string Name
    {
        get => _name;
        set => Set(ref _name, value);
    }
}

public abstract class MessageBase : ChatObservable
{
    protected MessageBase(Author author, DateTime creationDate)
    {
        Author = author;
        CreationDate = creationDate == default ? DateTime.Now : creationDate;
    }

    public Author Author { get; }

    public DateTime CreationDate { get; }

    /// <summary>The chat that shows the message, once added.</summary>
    internal RadChat Chat { get; set; }
}

/// <summary>Status line and date of a message shown inline in the list.</summary>
public class InlineViewModel : ChatObservable
{
    private string _status;
    private Visibility _statusVisibility = Visibility.Collapsed;
    private Visibility _creationDateVisibility = Visibility.Collapsed;

    public string Status
    {
        get => _status;
        set => Set(ref _status, value);
    }

    public Visibility StatusVisibility
    {
        get => _statusVisibility;
        set => Set(ref _statusVisibility, value);
    }

    public Visibility CreationDateVisibility
    {
        get => _creationDateVisibility;
        set => Set(ref _creationDateVisibility, value);
    }
}

public interface IInlineMessage
{
    InlineViewModel InlineViewModel { get; }
}

public class TextMessage : MessageBase, IInlineMessage
{
    private string _text;

    public TextMessage(Author author, string text, DateTime creationDate = default)
        : base(author, creationDate) => _text = text;

    public string Text
    {
        get => _text;
        set => Set(ref _text, value);
    }

    public InlineViewModel InlineViewModel { get; } = new();
}

public class ImageCardMessage : MessageBase, IInlineMessage
{
    private string _title;
    private string _subTitle;
    private string _text;
    private ImageSource _imageSource;

    public ImageCardMessage(Author author, DateTime creationDate = default)
        : base(author, creationDate)
    {
    }

    public string Title
    {
        get => _title;
        set => Set(ref _title, value);
    }

    public string SubTitle
    {
        get => _subTitle;
        set => Set(ref _subTitle, value);
    }

    public string Text
    {
        get => _text;
        set => Set(ref _text, value);
    }

    public ImageSource ImageSource
    {
        get => _imageSource;
        set => Set(ref _imageSource, value);
    }

    public ObservableCollection<ResponseAction> ReportActions { get; } = new();

    public InlineViewModel InlineViewModel { get; } = new();
}

public abstract class ResponseAction : ChatObservable
{
    private string _text;
    private Visibility _commandButtonVisibility = Visibility.Visible;

    public string Text
    {
        get => _text;
        set => Set(ref _text, value);
    }

    public Visibility CommandButtonVisibility
    {
        get => _commandButtonVisibility;
        set => Set(ref _commandButtonVisibility, value);
    }

    public virtual ICommand Command { get; protected set; }
}

/// <summary>An action whose command hides its button and reports DataObjectValue through the chat's ReportMessageResult.</summary>
public class ValueResponseAction : ResponseAction
{
    public ValueResponseAction(MessageBase message)
    {
        Message = message;
        base.Command = new DelegateCommand(_ =>
        {
            CommandButtonVisibility = Visibility.Collapsed;
            Message.Chat?.OnReportMessageResult(new MessageResultEventArgs(Message, DataObjectValue));
        });
    }

    public MessageBase Message { get; }

    public object DataObjectValue { get; set; }
}

public class MessageResultEventArgs : EventArgs
{
    public MessageResultEventArgs(MessageBase message, object dataObjectResult)
    {
        Message = message;
        DataObjectResult = dataObjectResult;
    }

    public MessageBase Message { get; }

    public object DataObjectResult { get; }
}

/// <summary>Messages of one author in a row, shown together.</summary>
public class MessageGroupViewModel
{
    public MessageGroupViewModel(Author author) => Author = author;

    public Author Author { get; }

    public ObservableCollection<MessageBase> Messages { get; } = new();
}

public class ToolBarCommand : DependencyObject
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ToolBarCommand), new PropertyMetadata(null));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}
