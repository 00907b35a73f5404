using Microsoft.Extensions.DependencyInjection;
using Windows.System;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;


namespace _talraNo.Data.Conferences.UI
{
    /// <summary>
    /// Page for adding conference participants; its view model comes through the base page type.
    /// </summary>
    public class ReactiveAddConfParticipantsPage : BaseSollavexReactivePage<AddConfParticipantsVm>
    {
        public ReactiveAddConfParticipantsPage()
        {
        }
    }
}
