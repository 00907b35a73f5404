/*
 * CRM integration actions: OpenBrowser (0, the default) or OpenApp (1).
 */
namespace _talraNo.Integrations.ExternalApp;

public enum CrmIntegrationAction
{
    OpenBrowser = 0,
    OpenApp = 1
}
