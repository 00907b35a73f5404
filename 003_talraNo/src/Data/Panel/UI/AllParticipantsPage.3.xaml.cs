/*
 * Gives the all-participants page a ReactiveUI base typed to AllParticipantsPageVM; its
 * constructor adds nothing.
 */
using _talraNo.Data.Calls; 
using _talraNo.Data.Common;
using _talraNo.Data.Util; 
using FontAwesome6; 
using FontAwesome6.Fonts; 
using Microsoft.UI.Xaml.Controls; 
using ReactiveUI;


namespace _talraNo.Data.Panel.UI
{
    public class AllParticipantsPageReactive : ReactivePage<AllParticipantsPageVM>
    {
        public AllParticipantsPageReactive()
        {
        }
    }
}
