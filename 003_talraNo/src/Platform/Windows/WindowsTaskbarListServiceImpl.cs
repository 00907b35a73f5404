using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace _talraNo.Platform.Windows;

/// <summary>
/// Shows a count on the app's taskbar button as the app's badge.
/// </summary>
public class WindowsTaskbarListServiceImpl : ITaskBarIcon
{
    public void SetCount(int value)
    {
        var badge = new XmlDocument();
        badge.LoadXml($"<badge value=\"{value}\"/>");
        BadgeUpdateManager.CreateBadgeUpdaterForApplication().Update(new BadgeNotification(badge));
    }

    public void CleanMessage()
    {
        BadgeUpdateManager.CreateBadgeUpdaterForApplication().Clear();
    }
}
