using _talraNo.Data.Framework.Status;

namespace _talraNo.Data.Extensions;

public interface IExtensionStatusMessage
{
    string Title { get; }
    string StatusText { get; }
    public string Status { get; }

    public record StatusMessage(
        string Status,
        string Number,
        string Title,
        ExtensionStatusType ExtensionStatusType)
        : IExtensionStatusMessage
    {
        /// <summary>
        /// Unavailable and DND show only the presence, with no number; any other type gives
        /// "number, status", e.g. Number "201" and Status "Busy" give "201, Busy".
        /// </summary>
        public string StatusText => ExtensionStatusType switch
        {
            ExtensionStatusType.Unavailable or ExtensionStatusType.DND => Status,
            _ => $"{Number}, {Status}",
        };
    }

    public record OtherPartyStatusMessage(string Name, string Title)
        : IExtensionStatusMessage
    {
        public string StatusText => Name;

        /// <summary>
        /// The other party has no presence, so Status is always empty and StatusText carries the
        /// name.
        /// </summary>
        public string Status => string.Empty;
    }
}
