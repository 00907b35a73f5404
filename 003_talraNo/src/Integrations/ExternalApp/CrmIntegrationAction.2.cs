namespace _talraNo.Integrations.ExternalApp
{
    /// <summary>
    /// Chooses whether the CRM integration opens a browser or an app.
    /// </summary>
    public enum CrmIntegrationAction
    {
        OpenBrowser,
        OpenApp
    }
}
