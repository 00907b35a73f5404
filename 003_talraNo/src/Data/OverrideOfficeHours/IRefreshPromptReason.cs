using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.OverrideOfficeHours;

/// <summary>
/// Tells the prompt list why it is refreshing, so a newly added file can be singled out.
/// </summary>
public interface IRefreshPromptReason
{
    /// <summary>
    /// Creates a new <see cref="IRefreshPromptReason"/> based on the response from an upload operation.
    /// </summary>
    /// <param name="fileNameResult">The upload response.</param>
    /// <returns>A new instance of <see cref="IRefreshPromptReason"/>.</returns>
    public static IRefreshPromptReason Create(OperationResult<string> fileNameResult)
    {
        // A failed upload or an empty file name still refreshes the list, just without naming a
        // new item.
        return fileNameResult.IsSuccess() && !string.IsNullOrEmpty(fileNameResult.Value)
            ? new ItemNew(fileNameResult.Value)
            : new ListUpdated();
    }

    /// <summary>
    /// Creates a new <see cref="IRefreshPromptReason"/> based on the interaction result from adding a prompt link.
    /// </summary>
    /// <param name="fileNameResult">The response.</param>
    /// <returns>A new instance of <see cref="IRefreshPromptReason"/>.</returns>
    public static IRefreshPromptReason Create(InteractionResult<string> fileNameResult)
    {
        // Cancelled interactions and empty output both fall back to a plain list update.
        return fileNameResult.IsConfirmed && !string.IsNullOrEmpty(fileNameResult.Output)
            ? new ItemNew(fileNameResult.Output)
            : new ListUpdated();
    }

    /// <summary>
    /// Marks the first load of the list, as distinct from later updates.
    /// </summary>
    public record ListInited : IRefreshPromptReason;

    public record ListUpdated : IRefreshPromptReason;

    public record ItemNew(string fileName) : IRefreshPromptReason;
}
