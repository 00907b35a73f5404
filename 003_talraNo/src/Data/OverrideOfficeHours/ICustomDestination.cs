namespace _talraNo.Data.OverrideOfficeHours;

public interface ICustomDestination
{
    /// <summary>
    /// Shared instance; SendBusy is a record with no members, so any instance compares equal to it.
    /// </summary>
    public static ICustomDestination Busy { get; } = new SendBusy();

    public record Dn(string Number, bool IsVoiceMail) : ICustomDestination;

    public record Prompt(string FileName) : ICustomDestination;

    public record SendBusy : ICustomDestination;
}
