/*
 * Navigation entry keyed by Id with a Sort value. View maps the destination to a page type and
 * throws for any destination not listed.
 */
using _talraNo.Data.Panel.UI;
namespace _talraNo.Data.Panel;

public record PanelNavigationItem(PanelNavigationDestination Destination, string Translation, int Id = 0, int Sort = 0)
{
    public Type View => Destination switch
    {
        PanelNavigationDestination.All => typeof(AllParticipantsPage),
        PanelNavigationDestination.AllQueue => typeof(AllParticipantsPage),
        PanelNavigationDestination.SpecificQueue => typeof(SpecificQueueParticipantsPage),
        _ => throw new NotImplementedException()
    };
}
