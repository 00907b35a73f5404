/*
 * Property bag implementing the COM contact interface for call commands. The client sets only Name
 * and Phone and leaves the other properties at their defaults.
 */
using Interop.Plantronics;

namespace _talraNo.Headsets.Plantronics
{
    internal sealed class PlantronicsContact : COMContact, ICOMContact
    {
        public string Email { get; set; }

        public string FriendlyName { get; set; }

        public string HomePhone { get; set; }

        public int Id { get; set; }

        public string MobilePhone { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string SipUri { get; set; }

        public string WorkPhone { get; set; }
    }
}
