namespace _talraNo.Data.Extensions;

public interface IExtensionStatusMessage
{
    string Title { get; }
    string StatusText { get; }
    string Status { get; }

    public record StatusMessage(
        string Status,
        string Number,
        string Title,
        ExtensionStatusType ExtensionStatusType
    ) : IExtensionStatusMessage
    {
        /// <summary>
        /// Unknown (offline) and Dnd show only the status; other types prefix the number, so number
        /// 201 with status Away gives "201, Away".
        /// </summary>
        public string StatusText => ExtensionStatusType switch
        {
            ExtensionStatusType.Unknown or ExtensionStatusType.Dnd => Status,
            _ => $"{Number}, {Status}"
        };
    }

    public record OtherPartyStatusMessage(string Name, string Title) : IExtensionStatusMessage
    {
        public string StatusText => Name;

        public string Status => string.Empty;
    }
}
