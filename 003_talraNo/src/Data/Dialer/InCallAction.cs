/*
 * Actions for IInCallButtonsModel.PerformAction; Drop is 0, the default.
 */
namespace _talraNo.Data.Dialer;

public enum InCallAction
{
    Drop,
    ToggleMute,
    ToggleHold,
    MergeCalls,
    ToggleRecord
}
