using System;

namespace _talraNo.Integrations.ExternalApp
{
    /// <summary>
    /// Nested records form a closed set of actions that a lookup result can trigger.
    /// </summary>
    public record CrmAction
    {
        public record RunApp(string AppPath, string AppParameters, string Name, string Number) : CrmAction;
        public record OpenBrowser(Uri Uri) : CrmAction;
    }
}
