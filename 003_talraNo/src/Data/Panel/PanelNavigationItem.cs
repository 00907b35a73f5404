using _talraNo.Data.Network.MyPhone;
using System;

namespace _talraNo.Data.Panel;

public record PanelNavigationItem(
  PanelNavigationDestination Destination,
  string Translation,
  int Id = 0,
  int Sort = 0)
{
  /// <summary>
  /// Equals the Id given to the all-calls-and-agents item.
  /// </summary>
  public const int DefaultId = -3;

  public Type View
  {
    get
    {
      // All fixed views share one page. Any other destination throws.
      return this.Destination switch
      {
        PanelNavigationDestination.Receptionist
          or PanelNavigationDestination.AllQueue
          or PanelNavigationDestination.AllCallsAndAgents
          or PanelNavigationDestination.Team =>
          typeof(UI.AllParticipantsPage),

        PanelNavigationDestination.SpecificQueue =>
          typeof(UI.SpecificQueueParticipantsPage),

        _ => throw new NotImplementedException()
      };
    }
  }
}
