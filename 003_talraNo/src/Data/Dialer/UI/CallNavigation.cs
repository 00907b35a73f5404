/*
 * Holds a requested call target as a name, a number and two flags, all fixed at construction, plus
 * one flag that consumers set to mark the request as dealt with.
 */
using _talraNo.Data.Dialer;

namespace _talraNo.Data.Dialer.UI;

public sealed class CallNavigation
{
    public CallNavigation(string name, string number, bool voicemail, bool dialOnly)
    {
        Name = name;
        Number = number;
        Voicemail = voicemail;
        DialOnly = dialOnly;
    }

    public string Name { get; }

    public string Number { get; }

    public bool Voicemail { get; }

    public bool DialOnly { get; }

    public bool IsHandled { get; private set; }

    /// <summary>
    /// One-way: nothing in this class sets IsHandled back to false.
    /// </summary>
    public void MarkAsHandled()
    {
        IsHandled = true;
    }

    public override string ToString()
    {
        return $"{nameof(Name)}={Name}, {nameof(Number)}={Number}, {nameof(Voicemail)}={Voicemail}, {nameof(DialOnly)}={DialOnly}, {nameof(IsHandled)}={IsHandled}";
    }
}
