/*
 * Panel navigation targets numbered 0 to 4, with Receptionist as the default.
 */
namespace _talraNo.Data.Panel;

public enum PanelNavigationDestination
{
    Receptionist = 0,
    AllQueue,
    SpecificQueue,
    AllCallsAndAgents,
    Team,
}
