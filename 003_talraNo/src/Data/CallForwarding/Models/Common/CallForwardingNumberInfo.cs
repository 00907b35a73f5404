using _talraNo.Data.Contacts;

namespace _talraNo.Data.CallForwarding.Models.Common
{
    public sealed record CallForwardingNumberInfo
    {
        public CallForwardingNumberInfo(string Number, string Name, NumberType Type,
            bool IsCurrentUserExtension = false, bool IsCurrentUserMobileNumber = false)
        {
            this.Number = Number;
            this.Name = Name;
            this.Type = Type;
            this.IsCurrentUserExtension = IsCurrentUserExtension;
            this.IsCurrentUserMobileNumber = IsCurrentUserMobileNumber;
        }

        public string Number { get; init; }

        public string Name { get; init; }

        public NumberType Type { get; init; }

        public bool IsCurrentUserExtension { get; init; }

        public bool IsCurrentUserMobileNumber { get; init; }

        /// <summary>
        /// Empty number and name with type None, used when no destination is chosen.
        /// </summary>
        public static CallForwardingNumberInfo Default()
        {
            return new(string.Empty, string.Empty, NumberType.None);
        }

        public static CallForwardingNumberInfo CurrentExtension(string number, string name)
        {
            ArgumentNullException.ThrowIfNull(number);
            ArgumentNullException.ThrowIfNull(name);

            return new(number, name, NumberType.Extension, IsCurrentUserExtension: true);
        }

        public static CallForwardingNumberInfo OtherExtension(string number)
        {
            ArgumentNullException.ThrowIfNull(number);

            return new(number, string.Empty, NumberType.Extension);
        }

        /// <summary>
        /// Resolves a found contact into a destination, flagging whether it is the current user's
        /// own extension or mobile.
        /// </summary>
        public static CallForwardingNumberInfo Internal(
            CallForwardingCurrentUserInfo currentUserInfo, Contact foundContact)
        {
            ArgumentNullException.ThrowIfNull(currentUserInfo);
            ArgumentNullException.ThrowIfNull(foundContact);

            return new(
                Number: GetFirstRegularNumberOrEmpty(foundContact),
                Name: foundContact.GetDisplayName(currentUserInfo.IsFamilyNameFirst, false, true),
                Type: foundContact.ExtensionInfo?.NumberType ?? NumberType.None,
                IsCurrentUserExtension: IsCurrentExtension(currentUserInfo.ExtensionInfo, foundContact.ExtensionInfo),
                IsCurrentUserMobileNumber: IsCurrentMobileNumber(currentUserInfo.ExtensionInfo, foundContact.ExtensionInfo));
        }

        /// <summary>
        /// External destinations always carry type None; only the mobile flag marks them as the
        /// user's own.
        /// </summary>
        public static CallForwardingNumberInfo External(string number, string name, bool isCurrentMobileNumber)
        {
            ArgumentNullException.ThrowIfNull(number);
            ArgumentNullException.ThrowIfNull(name);

            return new(number, name, NumberType.None, IsCurrentUserMobileNumber: isCurrentMobileNumber);
        }

        private static string GetFirstRegularNumberOrEmpty(Contact contact)
        {
            // Takes the first regular number in list order; a contact with none gets an empty
            // number.
            return contact.CommunicationItems.FirstOrDefault(ci => ci.Type.IsRegularNumber())?.Value
                    ?? string.Empty;
        }

        /// <summary>
        /// A null contact extension info compares as null, so it matches only if the current number
        /// is also null.
        /// </summary>
        private static bool IsCurrentExtension(ExtInfo currentExtensionInfo, ExtensionInfo? contactExtensionInfo)
        {
            return currentExtensionInfo.Number == contactExtensionInfo?.Extension;
        }

        /// <summary>
        /// Compares against the mobile without prefix, so a prefixed form of the same mobile does
        /// not match.
        /// </summary>
        private static bool IsCurrentMobileNumber(ExtInfo currentExtensionInfo, ExtensionInfo? contactExtensionInfo)
        {
            return currentExtensionInfo.MobileNumber == contactExtensionInfo?.MobileWithoutPrefix;
        }
    }
}
