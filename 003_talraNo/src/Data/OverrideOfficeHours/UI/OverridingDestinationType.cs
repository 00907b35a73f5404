/*
 * Override destination kinds, numbered from 1, so 0 matches no member.
 */
namespace _talraNo.Data.OverrideOfficeHours.UI;

public enum OverridingDestinationType
{
    RegularExtension = 1,
    SystemExtension,
    SendBusy,
    PlayAnnouncement
}
