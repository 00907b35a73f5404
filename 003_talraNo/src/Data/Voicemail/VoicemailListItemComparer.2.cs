using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail
{
    /// <summary>
    /// Comparer which uses Ids of <see cref="VoicemailListItem"/>.
    /// The greater the Id, the greater the newness of the item - so the call
    /// records are sorted by their Ids.
    /// </summary>
    internal sealed class VoicemailListItemComparer : BaseComparer<VoicemailListItem>
    {
        /// <summary>
        /// Arguments are swapped so a larger Id sorts first, giving newest-first order; null
        /// handling is left to the base comparer.
        /// </summary>
        protected override int CompareNotNull(VoicemailListItem x, VoicemailListItem y)
        {
            return y.Id.CompareTo(x.Id);
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly VoicemailListItemComparer VoicemailListItemIdComparer = new();
    }
}
