using System;

namespace _talraNo.Data.Panel;

/// <summary>
/// The page each destination shows: it names the XAML pages, so it builds only on Windows.
/// </summary>
public partial record PanelNavigationItem
{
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
