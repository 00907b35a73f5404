namespace _talraNo.Data.Settings;

public record SelectedPhoneDeviceSetting(string UserAgent, string Ip)
{
    /// <summary>
    /// Empty user agent and IP stand for no phone device being selected.
    /// </summary>
    public static readonly SelectedPhoneDeviceSetting Default = new(string.Empty, string.Empty);
}
