namespace _talraNo.Data.Dialer;

public enum InCallAction
{
    Drop,
    ToggleMute,
    ToggleHold,
    MergeCalls,
    ToggleRecord
}
