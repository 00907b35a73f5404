using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail;

/// <summary>
///     Stable ordering for voicemails. We assume that newest voicemail has greatest ID.
///     Therefore, we order voicemails by ID, not by date, because we might mark the same voicemail as new again,
///     changing it's position in the list incorrectly.
/// </summary>
internal sealed class VoicemailListItemComparer : BaseComparer<VoicemailListItem>
{
    public static readonly VoicemailListItemComparer VoicemailListItemIdComparer = new();
    /// <summary>
    /// Arguments are swapped on purpose, so higher Ids sort first.
    /// </summary>
    protected override int CompareNotNull(VoicemailListItem x, VoicemailListItem y) => y.Id.CompareTo(x.Id);
}
