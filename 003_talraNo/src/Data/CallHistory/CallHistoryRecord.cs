/*
 * Defines call history records and decides whether a record offers a block-number option. The
 * decision uses the party number and its type, the capability flag, and an extension number taken
 * from the party or queue contact.
 */
using _talraNo.Data.Contacts;
using MyPhone.Notifications;
using Contact = _talraNo.Data.Contacts.Contact;

namespace _talraNo.Data.CallHistory
{
    public record ViaDn(string Number, string Name)
    {
        /// <summary>
        /// Name "Ann" with number "101" shows "Ann 101"; an empty name shows just "101".
        /// </summary>
        public string DisplayName => !string.IsNullOrEmpty(Name) ? $"{Name} {Number}" : Number;
    }

    public record CallHistoryRecord(int Id, int PartyId, string PartyNumber, string PartyName,
        string CallerId, NumberType PartyNumberType, Contact? PartyContact, Contact? ViaContact, ViaDn? ViaDn,
        string? QueueNumber, Contact? QueueContact, CallHistoryRecordType Type,
        QueueCallDealStatus? QueueDealStatus, string StartTime, string Duration, bool IsDeletionAllowed,
        bool HasQualityRecords, bool HasBlockNumberCapability)
    {
        /// <summary>
        /// The party contact's extension is used first, then the queue contact's; if neither has
        /// one, the value is null.
        /// </summary>
        public bool HasBlockNumberOption => IsBlockNumberAvailable(
            partyNumber: PartyNumber,
            partyNumberType: PartyNumberType,
            hasBlockNumberCapability: HasBlockNumberCapability,
            dnNumber: PartyContact?.ExtensionInfo?.Extension ?? QueueContact?.ExtensionInfo?.Extension);

        public static bool IsBlockNumberAvailable(string partyNumber, NumberType partyNumberType,
            bool hasBlockNumberCapability, string? dnNumber)
        {
            // The case-insensitive match excludes "LiveChat" parties whatever their type.
            if (partyNumber.Equals("LiveChat", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            // && binds tighter than ||, so this returns false when the party number equals the
            // extension number, or when there is no extension number and the party type is
            // Extension.
            if (partyNumber.Equals(dnNumber) || dnNumber == null && partyNumberType == NumberType.Extension)
            {
                return false;
            }

            return AllowedNumberType(partyNumberType) && hasBlockNumberCapability;
        }

        /// <summary>
        /// Only these five number types can be blocked; any other type returns false.
        /// </summary>
        private static bool AllowedNumberType(NumberType partyNumberType)
        {
            return partyNumberType is NumberType.None or NumberType.ExternalLine or NumberType.Extension
                or NumberType.Queue or NumberType.RingGroup;
        }
    }
}
