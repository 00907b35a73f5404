namespace _talraNo.Data.CallForwarding.Models.Common
{
    public record ExtInfo
    {
        public ExtInfo(string FirstName, string LastName, string Number, string MobileNumber)
        {
            this.FirstName = FirstName;
            this.LastName = LastName;
            this.Number = Number;
            this.MobileNumber = MobileNumber;
        }

        public string FirstName { get; init; }

        public string LastName { get; init; }

        public string Number { get; init; }

        public string MobileNumber { get; init; }

        /// <summary>
        /// Builds the same record from a notification payload, so extension data from either source
        /// compares equal field by field.
        /// </summary>
        public ExtInfo(MyPhone.Notifications.MyExtensionInfo myExt)
            : this(myExt.FirstName, myExt.LastName, myExt.Number, myExt.MobileNumber)
        {}

        /// <summary>
        /// Builds the record from a network state extension; only the four name and number fields
        /// are kept.
        /// </summary>
        public ExtInfo(Data.Network.MyPhone.State.Extension extension)
            : this(extension.FirstName, extension.LastName, extension.Number, extension.MobileNumber)
        {}
    }
}
